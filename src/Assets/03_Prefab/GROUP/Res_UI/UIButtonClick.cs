/*
 * Turns NGUI touch messages into a scaled press animation and a SendMessage call to a target
 * object. OnPress starts AniDown, which springs the scale toward a pressed size and, for CLICK and
 * REALSE kinds, holds it while the button stays pressed. It then chains into AniUp, which springs
 * back to unit scale. A shared GameInfoManager flag lets only one button start its animation at a
 * time, and _IsMyBtnPress marks that this button owns it. The message goes out on click (CLICK),
 * release (REALSE) or press (PRESS), or at the end of AniUp for REALSE and PRESS when both
 * _isScaleAni and _isDelay are set.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class UIButtonClick : MonoBehaviour{
    public enum CLICK_KIND{
        CLICK,
        REALSE,
        PRESS
    };


	/// <summary>
	/// Target scales for the animations; AniUp always ends at _upScale, whatever _originalScale
	/// was.
	/// </summary>
	private static Vector3 _upScale = new  Vector3(1f, 1f, 1f);
	private static Vector3 _downScale = new Vector3(0.8f, 0.8f, 1f);
	private static Vector3 _bigScale = new Vector3(1.2f, 1.2f, 1.2f);
	private static Vector3 _smallScale = new Vector3(1.1f, 1.1f, 1.1f);
    
	public bool _isScaleAni = true;
    public bool _isMute = false;
	public bool _isDelay = false;
	public bool _isUpAndDown = false;
	public bool _ChangeBSTS;
	public bool _isInverter = true;

	/// <summary>
	/// _isPress mirrors the latest OnPress value; _IsMyBtnPress is set only when this button took
	/// the shared click flag, and it gates OnClick.
	/// </summary>
	bool _isPress = false;
	bool _IsMyBtnPress;

	Transform _transform;
	Vector3 _originalScale;

	Vector3 _startScale;
	IEnumerator _scaleAni;

	private bool _isActive = true;
	private float _speed = 7;


	public GameObject _UpAndDownObj;
    public GameObject _target;
    public string _functionName;
    public GameObject _GameObjectArg;
    public string _targetName;
    public string _param;
	public UISprite _ButtonTex;
	int _PreDepth;
	public int _ClickDepth;

    public CLICK_KIND _kind;

	void Awake(){

		if (_ButtonTex != null) {
			_PreDepth = _ButtonTex.depth;	
		}

		gameObject.GetComponent<BoxCollider>().isTrigger = true;

		_transform = transform;
		_originalScale = _transform.localScale;

	}
	
	void Start(){

		if(_target == null){
			_target = GameObject.Find(_targetName);
		}

	}

	void OnEnable(){

		_transform.localScale = _originalScale;

	}

	IEnumerator AniDown(){


		if (_ButtonTex != null) {
			_ButtonTex.depth = _ClickDepth;
		}

		float fs = 0;
		_startScale = _transform.localScale;

		// For PRESS this copy drops to false after one frame, so the loop ends once fs reaches 1;
		// CLICK and REALSE re-read _isPress and keep the pressed size while held.
		bool isPress = _isPress;

		if (_isUpAndDown) {
			DownAnimation ();
		}

		while (fs < 1f || isPress){

			// Unscaled time keeps the animation running when timeScale is 0; with _speed at 7, fs
			// reaches 1 after about 0.14 s.
			fs += Time.unscaledDeltaTime * _speed;

			// With _isInverter set the button grows to 1.1 (_ChangeBSTS) or 1.2; otherwise it
			// shrinks to 0.8 in x and y.
			if(_ChangeBSTS){
				_transform.localScale = NGUIMath.SpringLerp(_startScale, _isInverter ? _smallScale : _downScale, 8.0f, fs);
			}
			else
			{
				_transform.localScale = NGUIMath.SpringLerp(_startScale, _isInverter ? _bigScale : _downScale, 8.0f, fs);
			}


            
			switch(_kind){
			case CLICK_KIND.PRESS: isPress = false; break;
			case CLICK_KIND.REALSE: case CLICK_KIND.CLICK: isPress = _isPress; break;
			}

			yield return null;
		}
        
		// Kept in _scaleAni so that a new press in OnPress can stop the rise.
		_scaleAni = AniUp();
		StartCoroutine(_scaleAni);

	}

	/// <summary>
	/// Both helpers need _UpAndDownObj with a CheckAnimation component, and they run only when
	/// _isUpAndDown is set.
	/// </summary>
	public void DownAnimation () {

		_UpAndDownObj.GetComponent<CheckAnimation> ().SetActiveTrue ();

	}

	public void Upanimation () {
		_UpAndDownObj.GetComponent<CheckAnimation> ().SetActiveFalse ();

	}


	IEnumerator AniUp(){


		if (_ButtonTex != null) {
			_ButtonTex.depth = _PreDepth;	
		}

		float fs = 0;
		_startScale = _transform.localScale;

		if (_isUpAndDown) {
			Upanimation ();
		}



		while (fs < 1f){

			fs += Time.unscaledDeltaTime * _speed;

			_transform.localScale = NGUIMath.SpringLerp(_startScale, _upScale, 8.0f, fs);

			yield return null;
		}

		_transform.localScale = _upScale;

		_scaleAni = null;

        // Delayed dispatch: OnPress skips REALSE and PRESS when both _isScaleAni and _isDelay are
        // set, so they fire here after the rise ends.
        if(_isDelay){
            switch(_kind){
            case CLICK_KIND.REALSE: case CLICK_KIND.PRESS:
                if(_target == null){
                    _target = GameObject.Find(_targetName);
                }

                if(null != _target){
					MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_BUTTON);
                    if(_GameObjectArg){
                        _target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
                    }else{
                        _target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            }
        }

	}
    
	void OnApplicationFocus(bool value)
	{
		if(value && _transform.localScale != _upScale)
		{
			_transform.localScale = _upScale;
		}
	}

	public void SetActive(bool value)
	{
		_isActive = value;
	}

    void OnClick(){

		if (_isActive) 
		{
			if(_IsMyBtnPress)
			{
				// Consumes ownership so that a repeated OnClick without a new press sends nothing;
				// only CLICK dispatches here.
				_IsMyBtnPress = false;
				MonoSingleton<GameInfoManager>.instance._IsBtnClick = false;

				switch(_kind){
				case CLICK_KIND.CLICK:


					if(_target == null)
						_target = GameObject.Find(_targetName);

					if(_target != null)
					{
						MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_BUTTON);

						if(_GameObjectArg){
							_target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
						}else{
							_target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);	
						}
					}
					else
					{
					}
					
					break;
					
				}
			}
		}





    }

	bool _IsDraging;
    /// <summary>
    /// Marks a drag so the next release in OnPress clears ownership and a later OnClick sends
    /// nothing.
    /// </summary>
    void OnDrag(Vector2 delta)        
    {
		_IsDraging = true;
    }

	void OnPress(bool value){
		

		_isPress = value;

		if (_isActive == false)
			return;

		if (_isPress && _isScaleAni) 
		{
			if (MonoSingleton<GameInfoManager>.instance._IsBtnClick == false) 
			{
				if (_scaleAni != null) {
					StopCoroutine (_scaleAni);
				}
				_scaleAni = AniDown ();
				StartCoroutine (_scaleAni);

				MonoSingleton<GameInfoManager>.instance._IsBtnClick = true;
				_IsMyBtnPress = true;
			}

        }
        else if(_IsDraging){
            MonoSingleton<GameInfoManager>.instance._IsBtnClick = false;
			_IsMyBtnPress = false;
            _IsDraging = false;
        }
        else if(_IsMyBtnPress){
            // Plain release: frees the shared flag but keeps _IsMyBtnPress so OnClick can still
            // fire.
            MonoSingleton<GameInfoManager>.instance._IsBtnClick = false;
        }

        
		// Immediate dispatch, independent of ownership: REALSE fires when the press ends and PRESS
		// fires when it starts.
		if(_isScaleAni == false || _isDelay == false)
		{
			switch(_kind){
			case CLICK_KIND.REALSE: 
				if(_isPress == false){
					if(_target == null){
						_target = GameObject.Find(_targetName);
					}
					
					if(null != _target){
						MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_BUTTON);
						if(_GameObjectArg){
							_target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
						}else{
							_target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
						}
					}
					else{
					}
				}
				
				break;
				
			case CLICK_KIND.PRESS: 
				if(_isPress){
					if(_target == null){
						_target = GameObject.Find(_targetName);
					}
					
					if(null != _target){
						MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_BUTTON);
						if(_GameObjectArg){
							_target.SendMessage(_functionName, _GameObjectArg, SendMessageOptions.DontRequireReceiver);
						}else{
							_target.SendMessage(_functionName, _param, SendMessageOptions.DontRequireReceiver);
						}
					}
					else{
					}
				}
				break;
			}
		}
	}
}
