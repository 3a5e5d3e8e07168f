/*
 * When the player leaves this item's trigger, the current combo count is reported to
 * GameInfoManager's max-combo record. The combo then restarts at 1 unless fever is active, the
 * fever combo is cleared, and the passed-item count rises.
 */
using UnityEngine;

public class CItemCombo : MonoBehaviour
{
    public bool _IsEnabledCombo = true;
    protected GameManager _gameManagerInstance;

    // Use this for initialization
    void Start()
    {
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    void OnTriggerExit(Collider col)
    {
        if (!_IsEnabledCombo)
        {
            return;
        }

        if (col.gameObject.CompareTag("Player"))
        {
            MonoSingleton<GameInfoManager>.instance.SetUserInfo(UserInfoType.MAXCOMBOCOUNT, _gameManagerInstance._ComboCnt);

            if(!_gameManagerInstance._IsFever)
            {
                _gameManagerInstance._ComboCnt = 1;
            }
            _gameManagerInstance.FeverCombo = 0;

            _gameManagerInstance._passitemcnt++;
        }

    }
}
