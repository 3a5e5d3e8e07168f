/*
 * Scrolls a map segment toward negative Z at the player's current speed while the game is playing,
 * and retires it once it falls 40 units behind the player. Segments named MAP_DEFULT_2 or
 * MAP_DEFULT are destroyed; all other segments lower the live map count, clear their fever items'
 * _IsCreate flags and go back to the pool.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    private GameManager                 _instance;
    public GameObject                   _FeverPos;
    private FeverPos                    _ferverPos;

    private Vector3                     _back = Vector3.back;
    private int                         count;
    private const string                _mapName = "MAP_DEFULT";
    private const string _mapName2 = "MAP_DEFULT_2";
    private bool _isFirst;

    protected Transform                 Trans;
    protected GameManager               _gameManagerInstance;

    public bool                         _IsFever = false;

    void Start()
    {
        Trans = transform;
        _instance = MonoSingleton<GameManager>.instance;
        if (null != _FeverPos)
        {
            _ferverPos = _FeverPos.GetComponent<FeverPos>();
        }
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    void LateUpdate()
    {
        if (!_instance._IsGamePlaying)
        {
            return;
        }
        Trans.Translate(_back * _instance.PlayerCurspeed * Time.deltaTime);

        // With the player at z = 100, a segment at z = 60 or less is retired.
        if (Trans.position.z <= _gameManagerInstance._PlayerTrans.position.z - 40f)
        {
            if (gameObject.name.ToUpper().Equals(_mapName2))
            {
                Destroy(gameObject);
                return;
            }
            else if(!_isFirst && gameObject.name.ToUpper().Equals(_mapName))
            {
                _isFirst = true;
                Destroy(gameObject);
                return;
            }

            _instance._ExistentMapCnt--;
            // Assumes _FeverPos was assigned, because _ferverPos stays null otherwise.
            count = _ferverPos._ItemList.Count;
            for (int i = 0; i < count; i++)
            {
                _ferverPos._ItemList[i]._IsCreate = false;
            }

            MonoSingleton<MapPoolManager>.instance.Remove(gameObject, gameObject.name);
        }
    }
}
