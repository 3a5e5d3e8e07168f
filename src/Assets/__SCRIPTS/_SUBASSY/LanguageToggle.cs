/// <summary>
/// Holds the LANGUAGE value a language toggle represents, assigned in the inspector.
/// </summary>
public class LanguageToggle : UnityEngine.MonoBehaviour
{
    public LANGUAGE _language;
}
