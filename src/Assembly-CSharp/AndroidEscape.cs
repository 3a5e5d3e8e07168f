/*
 * Turns the Android back key (KeyCode.Escape) into the back action of whichever screen is active.
 * Other screens set CState. Update spots the key press and dispatches on that state. A 0.2 second
 * coroutine then lets the key fire again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidEscape : MonoSingleton<AndroidEscape>
{
    /// <summary>
    /// Debounce flag; GetKey is true every frame while the key is held, so without it a single
    /// press would fire every frame.
    /// </summary>
    bool _IsClick;
    private CurrentState _CState;

    public CurrentState CState
    {
        get{ return this._CState;}
        set { this._CState = value; }
    }

    protected override void Awake()
    {
        // Persists across scene loads so the back key works on every screen.
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start()
    {  
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape) == true && _IsClick == false)
        {
            _IsClick = true;
            OnAvtiveAndroidBackButton();
        }
    }

    void OnAvtiveAndroidBackButton()
    {
        switch(this._CState)
        {
            case CurrentState.NONE:
                break;
            case CurrentState.MAINMENU_PAGE:

                NoticePopup.instance.AppExit = string.Empty;
                break;
            //메인메뉴에서 스테이지, 영원, 도전, 옵션

            case CurrentState.STAGE_PAGE:
            case CurrentState.INFINITY_PAGE:
            case CurrentState.OPTION_PAGE:
                MonoSingleton<MainMenu>.instance.ChangeMainTitlePage();
                break;


            //메인메뉴에서 도전에서  로비,  게스트,  호스트
            case CurrentState.MULTI_PAGE:
                MonoSingleton<MultiLobby>.instance.OnBackPage();
                MonoSingleton<MainMenu>.instance.ChangeMainTitlePage();
                break;

            case CurrentState.TUTORIAL:

                break;
            case CurrentState.PROLOGUE:

                break;


            //메인메뉴에서 옵션에서  언어선택 -- 팝업
            case CurrentState.OPTION_LANGUAGE:

                // GameObject.Find finds only active objects with exactly this name; if none
                // exists, the .gameObject access throws.
                GameObject.Find("LanguagePopup").gameObject.SetActive(false);
                break;

            //메인메뉴에서 옵션에서  게임설명 -- 팝업
            case CurrentState.OPTION_INFO:

                GameObject.Find("HowT_ProlPopup").gameObject.GetComponent<HowtoProlPopup>().ExitPopup();

                break;

            //메인메뉴에서 옵션에서  개발자정보 -- 팝업
            case CurrentState.OPTION_SOLLELIA:

                MonoSingleton<MainMenu>.instance.ExitCredit();

                break;


            //상점 
            case CurrentState.STORE:

                // "(Clone)" is the suffix Unity gives instantiated prefab copies, so the popup
                // must have been created with Instantiate.
                GameObject.Find("ShopPopup_T2(Clone)").gameObject.GetComponent<ShopPopup>().ClosePopup();
                break;

            //차고
            case CurrentState.GARAGE:

                // Returns to the page recorded in _prePage; any other page value does nothing.
                switch(MonoSingleton<MainMenu>.instance._prePage)
                {
                    case PAGE.P_LOBBY:
                        MonoSingleton<MainMenu>.instance.ChangeLobbyPage();
                        break;
                    case PAGE.P_INFINITE:
                        MonoSingleton<MainMenu>.instance.ChangeInfinitePage();
                        break;
                    case PAGE.P_VS:
                        MonoSingleton<MainMenu>.instance.ChangeVSPage();
                        break;
                }
                break;

            case CurrentState.INGAME:

                MonoSingleton<GameManager>.instance.OnPause();
                

                break;
            case CurrentState.INGAME_POPUP:
                // The pause flag is cleared before the popup closes and the game resumes.
                MonoSingleton<GameInfoManager>.instance._IsPause = false;

                MonoSingleton<GameManager>.instance._PopupObject.GetComponent<PopupUI>().OffPopupAnimation();
                MonoSingleton<GameManager>.instance.Resume();

                break;
            case CurrentState.INGAME_RESULT:

                MonoSingleton<GameManager>.instance._ClearEffect.SetActive(false);
                // Leaves the result screen by loading the "Main" scene.
                SceneManager.LoadScene("Main");

                break;

            //차고에서 팝업
            case CurrentState.GARAGE_POPUP:

                GameObject.Find("GaragePopup(Clone)").gameObject.GetComponent<GaragePopup>().ExitPopup();

                break;
            default:

                break;
        }

        // Runs for every state, including NONE and default, so the flag is always re-armed.
        StartCoroutine(SetContinuousBtn());

        
    }

    IEnumerator SetContinuousBtn()
    {
        // A key held longer than this fires again, about every 0.2 seconds plus a frame.
        yield return new WaitForSeconds(0.2f);
        _IsClick = false;
    }
}
