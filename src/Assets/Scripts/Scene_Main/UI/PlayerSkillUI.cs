/*
 * Same HUD-follow mechanism as PlayerInfoUI but for invincibility and slow gauges: LateUpdate
 * projects the "PlayerCar" position from the main camera into UI camera space, and the setters
 * turn current over max into a fill ratio, rewrite the truncated label only when the ratio
 * changed, and dim a gauge below 30 percent.
 */
using UnityEngine;
using System.Text;

public class PlayerSkillUI : MonoBehaviour 
{
	[HideInInspector]
	public AI_Player	_player = null;
	[HideInInspector]
	public Transform	_target = null;
	private Transform	_transform = null;

    private Camera      _mainCamera = null;
    private Camera      _uiCamera = null;
    
	public UISprite     _InvincibilityGaugeUI = null;
	public UILabel		_InvincibilityLabelUI = null;	

    public UISprite     _SlowGaugeUI = null;
    public UILabel      _SlowLabelUI = null;

    private Vector3     _NewPos       = Vector3.zero;
    /// <summary>
    /// Added before x and y are halved, so the on-screen shift is effectively (0.06, 0.25) in UI
    /// world units.
    /// </summary>
    private Vector3     _offset       = new Vector3(0.12f, 0.5f, 0.0f);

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
        // OnEnable runs Init before this first Start, so the target found here is not cleared;
        // later re-enables clear it and Start does not run again.
        GameObject go = GameObject.Find("PlayerCar");
        if (go != null) 
		{
            _player = go.GetComponent<AI_Player>();
            _target = go.transform;	
		}
	}

    
    private float _amout = 0.0f;

	public void SetInvincibilityUI( float curInvincibility, float maxInvincibility )
	{
        _amout = curInvincibility / maxInvincibility;
        // An unchanged ratio skips label, fill and alpha updates together.
        if (_InvincibilityGaugeUI.fillAmount == _amout) 
        {
            return;
        } 

        sb.Length = 0;

		// Casting truncates: 2.9 of 10 shows "2", fills 0.29 and, being under 0.3, sets alpha 0.5.
		_InvincibilityLabelUI.text = sb.AppendFormat("{0}", (int)curInvincibility).ToString();
        _InvincibilityGaugeUI.fillAmount = _amout;

        if (_amout < 0.3f)
        {
            _InvincibilityGaugeUI.alpha = 0.5f;
        }
        else
        {
            _InvincibilityGaugeUI.alpha = 1.0f;
        }
	}

    public void SetSlowUI(float curslow, float maxslow)
    {
        _amout = curslow / maxslow;
        if (_SlowGaugeUI.fillAmount == _amout)
        {
            return;
        }

        sb.Length = 0;

        _SlowLabelUI.text = sb.AppendFormat("{0}", (int)curslow).ToString();
        _SlowGaugeUI.fillAmount = _amout;

        if (_amout < 0.3f)
        {
            _SlowGaugeUI.alpha = 0.5f;
        }
        else
        {
            _SlowGaugeUI.alpha = 1.0f;
        }
    }

    void LateUpdate ()
	{
        StaticHudUI();
    }


    // 주인공의 머리 위 표시 UI
    public void StaticHudUI()
    {
        // Retried each frame while null; _mainCamera comes only from Awake, so if it is missing
        // the HUD never moves.
        if( _uiCamera == null )
        {
            _uiCamera = MonoSingleton<GameManager>.instance._UiCamera;
        }

        if ((_target != null) && (_uiCamera) && (_mainCamera)) 
		{
			// World position goes to main-camera viewport coordinates (0 to 1 across the screen
			// for visible points), then depth is zeroed before mapping into the UI camera's world
			// space.
			_NewPos = _mainCamera.WorldToViewportPoint( _target.position );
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


    public void SetUI( StageType type )
	{
		// S_ and S_T show _BlkOil, S_O and S_O_T show _OriOil, NONE hides both; other values
		// change nothing.
		switch( type )
		{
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
