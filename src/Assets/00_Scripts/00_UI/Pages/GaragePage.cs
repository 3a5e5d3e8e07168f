#define __FREEBOX__
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
#if (__FREEBOX__)
using UnityEngine.Purchasing;
#endif

public class GaragePage : CPage
{
	public UILabel _KeyText ;
	
	public List<BoxCollider> _BtnColliderList;

	public GameObject _GarageObj;
	public Renderer _GarageFrontRenderer;

	public GameObject _GarageCamera;

	public SKILLTYPE _ClickedType = SKILLTYPE.NONE;
	Color _OriColor;

	public GameObject _ToastPopup ;
	public UILabel _ToastTxt_1 ;
	public UILabel _ToastTxt_2 ;

	public List<SkillItem> _ActiveSkillObj = new List<SkillItem>();
	public List<SkillItem> _PassiceSkillObj = new List<SkillItem>();

	public int _CurLevel = -1;

#region ENGINE_CALLBACK
	void Awake()
	{
		Init () ;
	}
	void OnEnable()
	{
		MonoSingleton<AndroidEscape>.instance.CState = CurrentState.GARAGE ;

		if(MonoSingleton<GameInfoManager>.instance._IsIPhoneX)
		{
			_GarageCamera.transform.localPosition = new Vector3(0f ,0.51f , -1.19f) ;
		}
		else{
			_GarageCamera.transform.localPosition = Vector3.zero ;
		}

		_GarageCamera.SetActive (true) ;

		StartCoroutine (StartPageEvent ()) ;
		StartCoroutine (GarageSetactive()) ;

		_KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString () ;

		GarageSetInfo () ;
	}
	void OnDisable()
	{
		_GarageCamera.SetActive (false) ;
		MonoSingleton<MainMenu>.instance._IsOnGarage = false ;
	}
#endregion 


	void Init()
	{
		GarageSetInfo () ;
	}

	public void SetBtnColliderActive(bool isval)
	{
		for (int i = 0; i < _BtnColliderList.Count; i++)
		{
			_BtnColliderList [i].enabled = isval ;
		}
	}
	IEnumerator GarageSetactive()
	{
		_GarageObj.SetActive (true) ;
		_OriColor = new Color (_GarageFrontRenderer.material.color.r, _GarageFrontRenderer.material.color.g, _GarageFrontRenderer.material.color.b, _GarageFrontRenderer.material.color.a);				
		_GarageFrontRenderer.material.color = new Color (_OriColor.r, _OriColor.g, _OriColor.b, 1f);
		Vector4 _temp_v4 = new Vector4 (_OriColor.r, _OriColor.g, _OriColor.b, 1);

		yield return new WaitForSeconds(0.05f) ;

		while(true)
		{
			_temp_v4.w -= Time.smoothDeltaTime * 1.7f ;
			_GarageFrontRenderer.material.color = _temp_v4;
			if(_temp_v4.w <= 0f)
			{
				break;
			}else if(_temp_v4.w <= 0.95f)
			{
			}
			yield return null;
		}
	}


	protected override IEnumerator StartPageEvent()
	{
		_BackGround.alpha = 1f;
		
		while(true)
		{
			_BackGround.alpha -= Time.smoothDeltaTime * 1.5f;
			
			if(_BackGround.alpha <= 0f)
			{
				break;
			}
			else if(_BackGround.alpha <= 0.95f)
			{
			}
			
			yield return null;
		}
	}

	protected override IEnumerator EndPageEvent()
	{
		_BackGround.alpha = 0f;
		
		while(true)
		{
			_BackGround.alpha += Time.smoothDeltaTime * 2f;
			
			if(_BackGround.alpha >= 1f)
			{
				_GarageObj.SetActive(false) ;
				
				MonoSingleton<MainMenu>.instance.EndPage(gameObject);
				break;
			}
			else if(_BackGround.alpha >= 0.7f)
			{
			}
			
			yield return null;
		}
	}
	protected override IEnumerator EndPageEvent(GameObject obj)
	{
		_BackGround.alpha = 0f;
		
		while(true)
		{
			_BackGround.alpha += Time.smoothDeltaTime * 4f;
			
			if(_BackGround.alpha >= 1f)
			{
				_GarageObj.SetActive(false) ;
				
				MonoSingleton<MainMenu>.instance.EndPage(gameObject);
				
				obj.SetActive(true);
				break;
			}
			else if(_BackGround.alpha >= 0.7f)
			{
			}
			
			yield return null;
		}
	}


	void GarageSetInfo()
	{
		_ActiveSkillObj [0]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster) ;
		_ActiveSkillObj [1]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow) ;

		_PassiceSkillObj [0]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsTime) ;
		_PassiceSkillObj [1]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper) ;
		_PassiceSkillObj [2]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet) ;
		_PassiceSkillObj [3]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky) ;

		_ActiveSkillObj [0]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster) ;
		_ActiveSkillObj [1]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow) ;

		_PassiceSkillObj [0]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsTime) ;
		_PassiceSkillObj [1]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper) ;
		_PassiceSkillObj [2]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet) ;
		_PassiceSkillObj [3]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky) ;


		_ActiveSkillObj [0].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(100),
		                                MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._value,
		                                "Active_1",
		                                MonoSingleton<GameDataManager>.instance._BoosterSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._Ulevel) ;

		_ActiveSkillObj [1].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel, 
				MonoSingleton<GameDataManager>.instance.GetTextLanguage(105),
				MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._value,
				"Active_2", MonoSingleton<GameDataManager>.instance._SlowSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._Ulevel) ;

		_PassiceSkillObj [0].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(120),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._value,
		                                 "Passive_1", MonoSingleton<GameDataManager>.instance._TimeSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._Ulevel) ;

		_PassiceSkillObj [1].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(115),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._value,
		                                 "Passive_2", MonoSingleton<GameDataManager>.instance._BumperSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._Ulevel) ;

		_PassiceSkillObj [2].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(125),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._value,
		                                 "Passive_3", MonoSingleton<GameDataManager>.instance._MagnetSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._Ulevel) ;

		_PassiceSkillObj [3].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(110),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._value,
		                                 "Passive_4", MonoSingleton<GameDataManager>.instance._LuckySkillData [MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._Ulevel) ;

		_KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString () ;

		GameObject _tempObj = GameObject.Find ("GarageMyCar") ;

		if(_tempObj != null)
		{
			_tempObj.GetComponent<Testrotation>().SetCostomParts() ;
		}
	}

	void ResetUserkeyInfo()
	{
		_KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString () ;
	}

	void GarageSetInfoForUpgrade()
	{
		_ActiveSkillObj [0]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster) ;
		_ActiveSkillObj [1]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow) ;
		
		_PassiceSkillObj [0]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsTime) ;
		_PassiceSkillObj [1]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper) ;
		_PassiceSkillObj [2]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet) ;
		_PassiceSkillObj [3]._CoverObj.SetActive (MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky) ;
		
		_ActiveSkillObj [0]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster) ;
		_ActiveSkillObj [1]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow) ;
		
		_PassiceSkillObj [0]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsTime) ;
		_PassiceSkillObj [1]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper) ;
		_PassiceSkillObj [2]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet) ;
		_PassiceSkillObj [3]._NoLockObj.SetActive (!MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky) ;
		
		
		_ActiveSkillObj [0].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(100),
		                                MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._value,
		                                "Active_1",
		                                MonoSingleton<GameDataManager>.instance._BoosterSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._Ulevel) ;
		
		_ActiveSkillObj [1].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel, 
		                                MonoSingleton<GameDataManager>.instance.GetTextLanguage(105),
		                                MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._value,
		                                "Active_2", MonoSingleton<GameDataManager>.instance._SlowSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._Ulevel) ;
		
		_PassiceSkillObj [0].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(120),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._value,
		                                 "Passive_1", MonoSingleton<GameDataManager>.instance._TimeSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._Ulevel) ;
		
		_PassiceSkillObj [1].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(115),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._value,
		                                 "Passive_2", MonoSingleton<GameDataManager>.instance._BumperSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._Ulevel) ;
		
		_PassiceSkillObj [2].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(125),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._value,
		                                 "Passive_3", MonoSingleton<GameDataManager>.instance._MagnetSkillData [MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._Ulevel) ;
		
		_PassiceSkillObj [3].SetBtnInfo (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel, MonoSingleton<GameDataManager>.instance.GetTextLanguage(110),
		                                 MonoSingleton<GameDataManager>.instance._SkillPriceData [MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._value,
		                                 "Passive_4", MonoSingleton<GameDataManager>.instance._LuckySkillData [MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._Ulevel) ;
		
		_KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString () ;
		
		GameObject _tempObj = GameObject.Find ("GarageMyCar") ;
		
		if(_tempObj != null)
		{
			_tempObj.GetComponent<Testrotation>().SetCostomParts(_ClickedType, _CurLevel) ;
			_ClickedType = SKILLTYPE.NONE ;
			_CurLevel = -1 ;
		}
	}

	public void SkillUpgrade(GameObject obj)
	{
		SKILLTYPE _type = obj.GetComponent<SkillBtn> ()._type;
		switch( _type )
		{
		case SKILLTYPE.NONE:
			break;
		case SKILLTYPE.BOOSTER:
			if( MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster )
			{
				WarnningPopup( true, _type ) ;
				return ;
			}
			break;
		case SKILLTYPE.BUMPER:
			if( MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper )
			{
				WarnningPopup( true, _type ) ;
				return ;
			}
			break;
		case SKILLTYPE.LUCKY:
			if( MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky )
			{
				WarnningPopup( true, _type ) ;
				return ;
			}
			break;
		case SKILLTYPE.MAGNET:
			if( MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet )
			{
				WarnningPopup( true, _type ) ;
				return ;
			}
			break;
		case SKILLTYPE.SLOW:
			if( MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow )
			{
				WarnningPopup( true, _type ) ;
				return ;
			}
			break;
		case SKILLTYPE.TIME:
			if( MonoSingleton<UserDataManager>.instance._UserInfo._IsTime )
			{
				WarnningPopup( true, _type ) ;
				return ;
			}
			break;
		}
		UnityEngine.Object poptempObj = Resources.Load("Prefabs/UI/GaragePopup") ;
		GameObject _popupObj = (GameObject)UnityEngine.Object.Instantiate(poptempObj);
		_popupObj.GetComponent<GaragePopup>().Init( obj.GetComponent<SkillBtn>()._type );

		_ClickedType = _type ;
		switch( _type )
		{
		case SKILLTYPE.NONE:
			break;
		case SKILLTYPE.BOOSTER:
			_CurLevel = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel ;
			break;
		case SKILLTYPE.BUMPER:
			_CurLevel = MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel ;
			break;
		case SKILLTYPE.LUCKY:
			_CurLevel = MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel ;
			break;
		case SKILLTYPE.MAGNET:
			_CurLevel = MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel ;
			break;
		case SKILLTYPE.SLOW:
			_CurLevel = MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel ;
			break;
		case SKILLTYPE.TIME:
			_CurLevel = MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel ;
			break;
		}
	}
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			UnityEngine.Object poptempObj = Resources.Load("Prefabs/UI/GaragePopup") ;
			GameObject _popupObj = (GameObject)UnityEngine.Object.Instantiate(poptempObj);
			_popupObj.GetComponent<GaragePopup>().Init( SKILLTYPE.BOOSTER );
		}
	}

	public void UpGradeSkill(SKILLTYPE type)
	{
		MonoSingleton<NetworkManager>.instance.RenewalUserDataForSkill(type, false) ;
	}

	void RefreshPage()
	{
		GarageSetInfo () ;
	}

	public void WarnningPopup(bool IsLock, SKILLTYPE type)
	{

		if( IsLock )
		{
			int _skilllv = 0 ;
			switch( type )
			{
			case SKILLTYPE.TIME:
				_skilllv = 15 ;
				break;
				
			case SKILLTYPE.BUMPER:
				_skilllv = 25 ;
				break;
			case SKILLTYPE.LUCKY:
				_skilllv = 20 ;
				break;
			case SKILLTYPE.MAGNET:
				_skilllv = 10 ;
				break;
			case SKILLTYPE.BOOSTER:
			case SKILLTYPE.SLOW:
			case SKILLTYPE.BOOSTER_SLOW:
				_skilllv = 4 ;
				break;
			}

			string _str = string.Format(MonoSingleton<GameDataManager>.instance.GetTextLanguage(716), _skilllv.ToString()) ;

			MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, _str) ;
			MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, _str) ;
		}
		else
		{
			MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 715) ;
			MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 715) ;
		}

		_ToastPopup.GetComponent<ToastPopup > ()._Delay = 0.85f ;
		if( _ToastPopup.activeSelf )
		{
			_ToastPopup.SetActive (false);
			_ToastPopup.SetActive (true) ;
		}
		else{
			_ToastPopup.SetActive (true) ;
		}
	}

	public void OnBackPage()
	{
		MonoSingleton<MainMenu>.instance.OnDestroyRT () ;
		switch(MonoSingleton<MainMenu>.instance._prePage)
		{
		case PAGE.P_LOBBY :
			MonoSingleton<MainMenu>.instance.ChangeLobbyPage() ;
			break ;
		case PAGE.P_INFINITE :
			MonoSingleton<MainMenu>.instance.ChangeInfinitePage() ;
			break ;
		case PAGE.P_VS :
			MonoSingleton<MainMenu>.instance.ChangeVSPage() ;
			break ;
		}
	}
}
