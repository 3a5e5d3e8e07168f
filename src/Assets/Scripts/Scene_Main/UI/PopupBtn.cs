/// <summary>
/// Popup button kinds. STAGE is 0, so it is the default value.
/// </summary>
public enum PopupBtn
{
    STAGE,
    RANK,
    NEXT,
    REPLAY,
    RESUME,
    START,
    CONTINUE,
}
