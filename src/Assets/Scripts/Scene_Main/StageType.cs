/// <summary>
/// Stage kinds. NONE is 0, so a new StageType field starts as NONE.
/// </summary>
public enum StageType
{
    NONE,
    S_,
    S_O,
    S_O_T,
    S_T,
}
