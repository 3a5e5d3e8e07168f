/// <summary>
/// Hides the popup by deactivating its own GameObject when ClosePopup is invoked.
/// </summary>
public class NextStagePopup : UnityEngine.MonoBehaviour
{
    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }
}
