/*
 * Follows the tagged player from behind and overlays a short random shake. It eases closer while
 * the no-oil fever flag is set and back out when the flag clears. Update computes this frame's
 * shake offset and rotation jitter and decays them. LateUpdate applies them on top of the follow
 * position, so the camera moves after the player has moved. HitShake is the call that starts a
 * shake.
 */
using UnityEngine;

public class GameCamera : MonoSingleton<GameCamera>
{
    public Camera _mainCamera { get; private set; }
    private Transform _target;
    public Transform _transform;

    private Vector3 _targetOri = new Vector3();
    /// <summary>
    /// These are the normal and fever distances back along the camera's forward axis, with matching
    /// z offsets below; each _Cur value eases between its pair.
    /// </summary>
    private float _fDist = 15f;
    private float _feverDist = 12f;
    private float _CurDist = 15f;

    private float _ZDist = 4f;
    private float _FeverZDist = 2f;
    private float _CurZDist = 4f;

    private Vector3 _shakePosition;
    private Quaternion _shakeRotation;
    private Quaternion _rotationOri;

    protected override void Awake()
    {
        base.Awake();

        _mainCamera = _transform.GetComponent<Camera>();
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    // Use this for initialization
    void Start()
    {
        // The starting rotation is the base that the shake jitter is added to each frame.
        _rotationOri = _transform.rotation;
        ResetTarget();
    }

    public float _shake_decay = 0.002f;
    public float _shake_maxintansity = 0.12f;

    public float _shake_intansity;
    public Transform _Listener;

    private float _SmoothDTime;
    protected GameManager _gameManagerInstance;
    // Update is called once per frame
    void Update()
    {
        // shake        
        if (_shake_intansity > 0)
        {
            _shakePosition = Random.insideUnitSphere * _shake_intansity;

            _shakeRotation.x = Random.Range(-_shake_intansity, _shake_intansity) * .001f;
            _shakeRotation.y = Random.Range(-_shake_intansity, _shake_intansity) * .001f;
            _shakeRotation.z = Random.Range(-_shake_intansity, _shake_intansity) * .001f;
            _shakeRotation.w = Random.Range(-_shake_intansity, _shake_intansity) * .001f;

            // Intensity falls by one unit per second of smoothed time, so a full 0.12 shake lasts
            // about 0.12 seconds.
            _shake_intansity -= Time.smoothDeltaTime;
        }
        else
        {
            _shakePosition = Vector3.zero;
            _shakeRotation.x = 0;
            _shakeRotation.y = 0;
            _shakeRotation.z = 0;
            _shakeRotation.w = 0;
        }

    }

    void LateUpdate()
    {
        if (_gameManagerInstance._IsClearDirection)
        {
            return;
        }

        if (_gameManagerInstance._IsGameOver)
        {
            return;
        }

        // The origin for the sideways offset is recorded only when the player is found here. If
        // ResetTarget already found the player in Start, _targetOri stays at zero.
        if (_target == null)
        {
            GameObject temp_player = GameObject.FindGameObjectWithTag("Player");
            if (temp_player)
            {
                _target = temp_player.transform;

                _targetOri = _target.position;
            }
        }

        if (_target != null)
        {
            // Distances change at 4 units per second, so going from 15 to the fever value of 12
            // takes about 0.75 seconds. Each value is clamped so it lands exactly on its goal.
            _SmoothDTime = Time.smoothDeltaTime * 4;
            if (MonoSingleton<GameInfoManager>.instance._IsNoOilFray)
            {
                if (_CurDist != _feverDist)
                {
                    _CurDist -= _SmoothDTime;
                    if (_CurDist <= _feverDist)
                    {
                        _CurDist = _feverDist;
                    }
                }

                if (_CurZDist != _FeverZDist)
                {
                    _CurZDist -= _SmoothDTime;
                    if (_CurZDist <= _FeverZDist)
                    {
                        _CurZDist = _FeverZDist;
                    }
                }
            }
            else
            {
                if (_CurDist != _fDist)
                {
                    _CurDist += _SmoothDTime;
                    if (_CurDist >= _fDist)
                    {
                        _CurDist = _fDist;
                    }
                }

                if(_CurZDist != _ZDist)
                {
                    _CurZDist += _SmoothDTime;
                    if(_CurZDist >= _ZDist)
                    {
                        _CurZDist = _ZDist;
                    }
                }
            }

            Vector3 PDirection = _target.transform.position - _targetOri;
            Vector3 pos = _target.position;
            _Listener.position = pos;
            // The camera's x is half the player's sideways offset from the origin, so it follows
            // lateral moves at half strength. Its z follows fully, plus the current z offset. The
            // audio listener sits exactly on the player.
            pos.x = PDirection.x * 0.5f;
            pos.z = PDirection.z + _CurZDist;

            _transform.position = pos - (_transform.forward * _CurDist) + _shakePosition;
            _transform.rotation = new Quaternion(
            _rotationOri.x + _shakeRotation.x,
            _rotationOri.y + _shakeRotation.y,
            _rotationOri.z + _shakeRotation.z,
            _rotationOri.w + _shakeRotation.w);
        }
    }

    public void ResetTarget()
    {
        GameObject temp_player = GameObject.FindGameObjectWithTag("Player");
        if (temp_player)
        {
            _target = temp_player.transform;
        }
    }

    /// <summary>
    /// A hit restarts the shake at full strength, and this method never raises the intensity above
    /// the maximum.
    /// </summary>
    public void HitShake()
    {
        if(_shake_intansity > _shake_maxintansity)
        {
            return;
        }

         _shake_intansity = _shake_maxintansity;
    }
}
