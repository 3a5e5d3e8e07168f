/// <summary>
/// Returns this effect object to the map pool, passing its name, when OnFinish is invoked.
/// </summary>
public class KeyEffect : UnityEngine.MonoBehaviour
{
    public void OnFinish()
    {
        MapPoolManager.instance.Remove(gameObject, gameObject.name);
    }
}
