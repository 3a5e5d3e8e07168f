/// <summary>
/// Returns this effect object to the menu pool, passing its name, when OnFinish is invoked.
/// </summary>
public class MenuKeyEffect : UnityEngine.MonoBehaviour
{
    public void OnFinish()
    {
        MenuPoolManager.instance.Remove(gameObject, gameObject.name);
    }
}
