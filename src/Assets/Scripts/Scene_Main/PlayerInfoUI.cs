/*
 * Keeps a fuel and speed gauge above the car named "PlayerCar", moving it every LateUpdate by
 * projecting the car from the main camera into UI camera space. Each enable detaches and resets
 * the transform and clears the target, and Start looks the car up once. The setters turn current
 * over max into a fill ratio and rewrite the label only when that ratio changed; SetUI picks an
 * oil icon per stage type.
 */
using UnityEngine;
using System.Text;

public class PlayerInfoUI : MonoBehaviour {
    
    [HideInInspector]
    public AI_Player	_player = null;
    [HideInInspector]
    public Transform	_target = null;
    private Transform	_transform = null;
    
    private Camera      _mainCamera = null;
    private Camera      _uiCamera = null;
    
    public UISprite     _FuelGaugeUI = null;
    public UILabel		_FuelLabelUI = null;

    public UISprite     _SpeedGaugeUI = null;
    public UILabel      _SpeedLabelUI = null;

    private Vector3     _NewPos = Vector3.zero;
    /// <summary>
    /// Added in UI-camera world space before x and y are halved, so the effective shift is (0.06,
    /// 0.25).
    /// </summary>
    private Vector3     _offset = new Vector3(0.12f, 0.5f, 0.0f);

    public GameObject _OriOil = null;

    public GameObject _BlkOil = null;

    private StringBuilder sb = new StringBuilder();

    void Awake()
    {
        _transform = transform;

        _mainCamera = MonoSingleton<GameManager>.instance._MainCamera;
        _uiCamera = MonoSingleton<GameManager>.instance._UiCamera;
    }

    void OnEnable()
    {
        Init();
    }

    // Use this for initialization
    void Start() 
    {
        // Start runs once per component, so after a later re-enable Init leaves _target null until
        // something assigns it.
        GameObject go = GameObject.Find("PlayerCar");
        if (go != null) 
        {
            _player = go.GetComponent<AI_Player>();
            _target = go.transform;	
        }
    }

    private float _amout = 0.0f;

    public void SetfuelUI( float curfuel, float maxfuel )
    {
        _amout = curfuel / maxfuel;
        // A ratio equal to the current fill skips both label and gauge; for 30 of 100 fuel the
        // fill is 0.3 and the label reads 30.
        if (_FuelGaugeUI.fillAmount == _amout) 
        {
            return;
        } 
        
        sb.Length = 0;

        _FuelLabelUI.text = sb.AppendFormat("{0}", curfuel).ToString();
        _FuelGaugeUI.fillAmount = curfuel / maxfuel;
    }

    public void SetSpeedUI( float playercurspeed, float playermaxspeed )
    {
        _amout = playercurspeed / playermaxspeed;
        if( _SpeedGaugeUI.fillAmount == _amout )
        {
            return ;
        }

        sb.Length = 0 ;

        // The label shows speed times ten, truncated, so 12.34 displays as 123.
        _SpeedLabelUI.text = sb.AppendFormat( "{0}", (int)( playercurspeed * 10.0f ) ).ToString() ;
        _SpeedGaugeUI.fillAmount = playercurspeed / playermaxspeed ;
    }

    void LateUpdate ()
    {
        StaticHudUI();
    }


    // 주인공의 머리 위 표시 UI
    public void StaticHudUI()
    {
        // The UI camera is fetched again each frame while null; _mainCamera is only read in Awake,
        // so without it no positioning happens.
        if( _uiCamera == null )
        {
            _uiCamera = MonoSingleton<GameManager>.instance._UiCamera;
        }

        if ((_target != null) && (_uiCamera) && (_mainCamera)) 
        {
            _NewPos = _mainCamera.WorldToViewportPoint(_target.position);
            _NewPos.z = 0.0f;
            _NewPos = _uiCamera.ViewportToWorldPoint( _NewPos ) + _offset;
            _NewPos.x *= 0.5f ;
            _NewPos.y *= 0.5f ;
            _transform.position = _NewPos;
        }
    }

    public void Ddestory()
    {
        MonoSingleton<MapPoolManager>.instance.Remove(this.gameObject, this.gameObject.name);
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void Init()
    {
        _transform.parent = null;
        _transform.position = Vector3.zero;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;
        _target = null;
    }


    public void SetUI(StageType type)
    {
        switch (type)
        {
            // S_ and S_T show the black oil icon, S_O and S_O_T the other one, NONE neither; any
            // other value leaves both as they were.
            case StageType.NONE:

                _OriOil.SetActive(false);
                _BlkOil.SetActive(false);
                break;

            case StageType.S_:

                _OriOil.SetActive(false);
                _BlkOil.SetActive(true);

                break;

            case StageType.S_O:
                _OriOil.SetActive(true);
                _BlkOil.SetActive(false);
                break;

            case StageType.S_O_T:
                _OriOil.SetActive(true);
                _BlkOil.SetActive(false);
                break;

            case StageType.S_T:
                _OriOil.SetActive(false);
                _BlkOil.SetActive(true);
                break;
        }
    }
}
