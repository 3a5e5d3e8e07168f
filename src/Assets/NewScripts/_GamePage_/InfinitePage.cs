/*
 * Drives the infinite-mode page. Enabling it refits the car's parts, unpauses the game, fades the
 * backdrop out and fills the key and mileage labels from UserDataManager. The CPage fade overrides
 * cover the page again before MainMenu.EndPage closes it. StartInfinity sets GameInfoManager to
 * infinity mode at stage 1 and loads the NewInGame scene asynchronously behind a progress bar.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

public class InfinitePage : CPage
{
    public UILabel _LTip; //Loading 팁
	public GameObject _InfiMapObj;
	public GameObject _PrevBtn;
	public GameObject _OptionBtn;
	public UIPanel _ShopBtn;
	public UIPanel _InfiInfo;
    [HideInInspector] public bool _IsStartInfinity;
    public UILabel _LoadingTipTxt; //로딩페이지 팁 설정용 텍스트.
	public UILabel _KeyText;
    public UILabel _BestMilesTxt;
    public UILabel _TotalMilesTxt;
    public Transform _ScoreMileObj;

    public UIPanel temp_panel;
    public GameObject _Camera;

    public UILabel _BestTitle;
    public UILabel _TotalTitle;
    public UILabel _StartTitle;

    /// <summary>
    /// A single cached one-second wait, reused by StartGame rather than allocated for each yield.
    /// </summary>
    WaitForSeconds _wait = new WaitForSeconds(1f);

    public SplineWalkerForInfi _InfiCar;

    public UISprite slider;
    public UILabel _text;
    public bool _IsTutorialShow;
    public UILabel _test;

    #region 기본 Unity 함수들.
    void OnEnable()
	{
        _InfiCar.SetCostomParts();
        MonoSingleton<GameInfoManager>.instance._IsPause = false;
        // StartCoroutine runs StartPageEvent up to its first yield before Init is called, so the
        // map is already active when the labels are filled.
        StartCoroutine(StartPageEvent());

        Init();
    }

	void OnDisable()
	{
        if (_InfiMapObj != null)
        {
            _InfiMapObj.SetActive(false);
        }
	}
    #endregion

    #region InfinitePage 클래스에 해당하는 함수들,
   

    //초기 키값, 거리 설정.
    void Init()
	{
        _KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
        // The n1 format gives one decimal with the current culture's group separators. For
        // example, 1234.56 shows as 1,234.6 in English.
        _BestMilesTxt.text = string.Format("{0:n1}", MonoSingleton<UserDataManager>.instance._UserInfo._InfiBestMiles);
        _TotalMilesTxt.text = string.Format("{0:n1}", MonoSingleton<UserDataManager>.instance._UserInfo._InfiTotalMiles);

        //다국어 설정.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_BestTitle, 9);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TotalTitle, 10);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_StartTitle, 11);

        Vector3 local = _ScoreMileObj.localPosition;

        // Moves the mileage object along x by the number of integer digits in the best miles. For
        // example, 250 has three digits and lands at 70.3, while 9.5 lands at 15.1.
        if(MonoSingleton<UserDataManager>.instance._UserInfo._InfiBestMiles >= 1000f)
        {
            local.x = 115.8f;
        }
        else if(MonoSingleton<UserDataManager>.instance._UserInfo._InfiBestMiles >= 100f)
        {
            local.x = 70.3f;
        }
        else if (MonoSingleton<UserDataManager>.instance._UserInfo._InfiBestMiles >= 10f)
        {
            local.x = 39.2f;
        }
        else
        {
            local.x = 15.1f;
        }


        _ScoreMileObj.localPosition = local;
	}  	
	#endregion

	protected override IEnumerator StartPageEvent()
	{
        _BackGround.alpha = 1;

        _InfiMapObj.SetActive(true);

        // The camera stays off until the backdrop has faded to 0.95.
        _Camera.SetActive(false);


		while(true)
		{
			// At 1.5 per second, the fade from 1 to 0 takes about two thirds of a second.
			_BackGround.alpha -= Time.smoothDeltaTime * 1.5f;

			if(_BackGround.alpha <= 0)
				break;

            if (_BackGround.alpha <= 0.95f)
            {
                _Camera.SetActive(true);
            }

			yield return null;
		}
	}
    //강제로 페이지를 닫는 경우!
    protected override IEnumerator EndPageEvent()
    {
        // Used when the page is closed directly. The backdrop fades in at 2 per second, about half
        // a second, and the page is then handed to MainMenu.EndPage.
        _BackGround.alpha = 0;

        while (true)
        {
            _BackGround.alpha += Time.smoothDeltaTime * 2f;

            if (_BackGround.alpha >= 1)
            {
                MonoSingleton<MainMenu>.instance.EndPage(this.gameObject);
                break;
            }

            yield return null;
        }
    }

    protected override IEnumerator EndPageEvent(GameObject obj)
    {
        _BackGround.alpha = 0;

        while(true)
        {
            // A faster fade of about a quarter second. The next page, obj, is switched on once
            // alpha reaches 0.7, and SetActive(true) is called again after EndPage.
            _BackGround.alpha += Time.smoothDeltaTime * 4;

            if(_BackGround.alpha >= 1)
            { 
                MonoSingleton<MainMenu>.instance.EndPage(this.gameObject);
                obj.SetActive(true);
                break;
            }

            if(_BackGround.alpha >= 0.7f && obj.activeSelf == false)
            {
                obj.SetActive(true);
            }

            yield return null;
        }
    }    

    //인피니티모드 시작.
	public void StartInfinity()
    {
        MonoSingleton<GameInfoManager>.instance._GameMode = GameMode.INFINITY;
        MonoSingleton<GameInfoManager>.instance._mCurStage = 1; //첫시작시, 1스테이지로 가기.
        // Started by name, so this string must stay equal to the StartGame method name.
        StartCoroutine("StartGame");
	}

    IEnumerator StartGame()
    {


        slider.fillAmount = 0;

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_text, 12);

        AsyncOperation op = SceneManager.LoadSceneAsync("NewInGame");

        // While activation is held back, Unity stops the load's progress at 0.9, which is why the
        // loop tests for that value.
        op.allowSceneActivation = false;

        while (!op.isDone) // 읽기를 끝낼때까지
        {
            float temp_progress = op.progress;

            slider.fillAmount = temp_progress;

            // At 0.9 the bar is filled, one second passes, and activation is released. The loop
            // then runs until the scene switch completes.
            if (temp_progress == 0.9f)
            {
                slider.fillAmount = 1;
                yield return _wait;
                op.allowSceneActivation = true; // 씬이동
            }

            yield return true;

        }
        yield return _wait;

    }

    public void Test()
    {
        _test.text = "@@@@@@@@@";
    }

    //Loading 팁 알려주기
    public void SetLoadingTipText()
    {
        // The int overload of Random.Range excludes its upper bound, so tip keys come from 630 to
        // 651.
        int ran = Random.Range(630, 652);

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_LoadingTipTxt, ran);
    }

    //현재 인피니티 모드페이지를 초기화해줌.
    void RefreshPage()
    {
        Init();
    }


    //한 페이지 뒤로가기
    public void OnBackPage()
    {
        MonoSingleton<MainMenu>.instance.ChangeMainTitlePage();
    }

    //유저 키 정보갱신.
    void ResetUserkeyInfo()
    {
        _KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
    }
}
