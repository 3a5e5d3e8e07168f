/*
 * Runs the main menu scene. On the first launch it plays a logo fade, checks the network and
 * reconciles the Google Play Games cloud save with the local database by comparing data versions.
 * On later entries it logs in quietly and restores the last menu page. Page changes go through
 * PageSelect, which finds page objects in UIPages by GameObject name, records the new state in
 * GameInfoManager and AndroidEscape, and hands the switch to the old page's CPage. Coroutines
 * coordinate through polled flags such as _D_Load_PR, _IsLogining, _IsChangePage and the
 * GameInfoManager save flags, and newly earned keys are shown with a counting animation.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-level singleton; other scripts reach it through MonoSingleton&lt;MainMenu&gt;.instance and
/// call its public page, option and popup methods.
/// </summary>
public class MainMenu : MonoSingleton<MainMenu>
{
    public AudioClip _AC_MenuBGM;

    /// <summary>
    /// Page shown before the latest PageSelect call; PageSelect uses it to find the object that
    /// must end its page.
    /// </summary>
    public PAGE _prePage;
    /// <summary>
    /// Page currently shown; StartGameApp and PageSelect set it, and OnGaragePage reads it to know
    /// whether the multiplayer lobby needs resetting.
    /// </summary>
    public PAGE _curPage;

    /// <summary>
    /// Page roots matched by GameObject name ("MainTitle", "Lobby", "Option", "Credit", "Infinite",
    /// "Garage", "MultiPlay"), so renaming one in the scene breaks page switching.
    /// </summary>
    public List<GameObject> UIPages;
    private UIPanel _uipanel;
    public GameObject _EarthLight;
    public GameObject _TitleLogo;
    public GameObject _EarthObj;
    public UISprite _BackGround;
    public GameObject _MainPropObj;
    public GameObject _CarObj;
    public GameObject _MainMenuCamera;
    public GameObject _StageLight;

    public UISprite _LobbyBg;

    public GameObject _VSLight;
    public GameObject _InfiLight;
    public GameObject _stagePage;
    public OptionPage _OptionPage;

    public GameObject _LogoManagerObj;
    public UITexture _LogoBackGround;
    public UITexture _Logo;

    public GameObject _ShopPopup;
    public InfinitePage _InfinitePageObj;
    public ParticleSystem _DustPS;


    /// <summary>
    /// Cloud-load result that ProcessForLoadedData and the login coroutines poll; they act once it
    /// leaves NONE, and ProcessForLoadedData resets it to NONE after using it.
    /// </summary>
    public DATALOAD_PROCESS_RESULT _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
    public DATASAVE_PROCESS_RESULT _D_Save_PR;
    public GameObject _LoadingObj;

    //Temp Time
    public UILabel _Time;
    /// <summary>
    /// Endpoint read by CurTimeCall; the response is expected to carry four leading characters
    /// before an integer.
    /// </summary>
    private string temp_URL = "https://time-api.example/MLC/gettime";
    /// <summary>
    /// Reused by OnKeyCountAnimation for every label update instead of building a new string each
    /// frame.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    private string temp_CName = string.Empty;

    /// <summary>
    /// Blocks a second login coroutine while OnGPGSLogin is still waiting for authentication.
    /// </summary>
    private bool _IsLogining = false;
    /// <summary>
    /// PageSelect sets this to true, and OnGPGSLogin sets it to false when it starts, so a page
    /// change during login stops the leaderboard or achievement screen from opening afterwards.
    /// </summary>
    private bool _IsChangePage = false;

    //for load
    public UserInfo _TempUserInfo;
    /// <summary>
    /// Local-database copy of the user data, filled by LoadLocalUserData; it is also the fallback
    /// when the cloud load fails or times out.
    /// </summary>
    public UserInfo _TempLocalUserInfo;

    //Toast Popup
    public GameObject _ToastPopup;
    public UILabel _ToastTxt_1;
    public UILabel _ToastTxt_2;

    /// <summary>
    /// Set by LoadLocalUserData; ProcessForLoadedData will not compare versions until it is true.
    /// </summary>
    private bool _LocalDataLoaded = false;

    public GameObject _preObj = null;
    public GameObject _curObj = null;

    public UIPanel _CreditTex;
    public bool _IsOnGarage = false;

    [Header("Key Animation")]
    [SerializeField]
    public Transform _LobbyKeyTrans;
    public Transform _InfinityKeyTrans;
    public Transform _MultiPlayKeyTrans;
    /// <summary>
    /// Starts as the page's key transform, then OnAnimationAddingKey moves it down to the "KeyImg"
    /// child so OnKeyEffect can parent effects under it.
    /// </summary>
    private Transform _MainKeyObj;
    /// <summary>
    /// True while OnKeyEffect spawns effects; OnKeyCountAnimation clears it when the count reaches
    /// its target.
    /// </summary>
    private bool _IsKeyAnim = false;
    /// <summary>
    /// True while OnKeyAnimSound repeats its sound; OnKeyEffect clears it on its way out, so the
    /// sound stops one step after the effects stop.
    /// </summary>
    private bool _IsAnimSnd = false;
    private UILabel _KeyText = null;

    private void Start()
    {
        // Assigned first, so the encrypted prefs store has its keys before any later read or write
        // in this scene.
        EncryptedPlayerPrefs.keys = new string[]
        {
        "KEY_PLACEHOLDER_1",
        "KEY_PLACEHOLDER_2",
        "KEY_PLACEHOLDER_3",
        "KEY_PLACEHOLDER_4",
        "KEY_PLACEHOLDER_5"
        };

        // The key count animation adds a fixed amount each frame, so its length assumes about this
        // frame rate.
        Application.targetFrameRate = 60;

        AdjustResolution();

        // The Init scene is loaded additively, so the menu scene stays loaded beside it.
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Init", LoadSceneMode.Additive);

        // The first launch checks the network, loads data and plays the logo, and StartGameApp
        // runs when the logo ends. A return to the menu skips all of that and restores the page at
        // once.
        if (MonoSingleton<GameInfoManager>.instance._IsFirstStart)
        {
            ConfirmAppForNetwork(MonoSingleton<NetworkManager>.instance.CheckNetwork());
            _LogoManagerObj.SetActive(true);
            StartCoroutine(PlayLogo());

            // Cleared right after the logo starts, so a later reload of this scene takes the quick
            // else branch.
            MonoSingleton<GameInfoManager>.instance._IsFirstStart = false;

            if (ConfirmIphoneX() == true)
            {
                MonoSingleton<GameInfoManager>.instance._IsIPhoneX = true;
            }
        }
        else
        {
            // OnLoginProcessing does nothing when the user is already signed in, so calling it on
            // every return to the menu is harmless.
            OnLoginProcessing(LOGINTYPE.ONLY_LOGIN);
            StartGameApp();
        }
    }

    //Resolution check
    public bool ConfirmIphoneX()
    {
        var ratio = (float)Screen.width / (float)Screen.height;
        if (ratio <= 0.47f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Because val is an int and gcd a uint, C# widens both to long before dividing, so the
    /// quotient is truncated and then cast back. For example, val 10 and gcd 3 give 3.
    /// </summary>
    public int GetByul(uint gcd, int val)
    {
        return (int)(val / gcd);
    }

    /// <summary>
    /// Uses the "EncryptedBool" marker: if it is absent, every local database record is deleted and
    /// the marker is written, so the wipe runs only once per install.
    /// </summary>
    private void ConfirmEncrypted()
    {
        if (EncryptedPlayerPrefs.HasKey("EncryptedBool"))
        {
        }
        else
        {
            MonoSingleton<LocalDatabase>.instance.DataDeleteAll();
            EncryptedPlayerPrefs.SetInt("EncryptedBool", 1);
        }
    }

    /// <summary>
    /// Lowers the render resolution on devices more than 20% taller than 1920 pixels, keeping the
    /// aspect ratio. For example, 1440x2560 gives 2560/1920 of about 1.33, so the ratio is 0.75 and
    /// the result is 1080x1920. Editor runs are left unchanged.
    /// </summary>
    private void AdjustResolution()
    {
        if (Application.isEditor == true)
            return;

        var height = Screen.height;
        if ((height / 1920f) > 1.2f)
        {
            var ratio = 1920f / height;
            int width = Mathf.RoundToInt(Screen.width * ratio);
            height = Mathf.RoundToInt(Screen.height * ratio);
            Screen.SetResolution(width, height, true);
        }
    }
    
    /// <summary>
    /// Shows Network.time as plain text on the _Time label.
    /// </summary>
    public void GetTime()
    {
        double curtime = Network.time;
        _Time.text = curtime.ToString();
    }

    /// <summary>
    /// Fetches the server time and shows the integer after the first four characters of the
    /// response. A request error, text shorter than four characters or a tail that is not an
    /// integer leaves the label unchanged.
    /// </summary>
    private IEnumerator CurTimeCall()
    {
        WWW www = new WWW(temp_URL);
        yield return www;
        int temp_servertime;
        if (!string.IsNullOrEmpty(www.error) || www.text.Length < 4 || !int.TryParse(www.text.Substring(4), out temp_servertime))
            yield break;
        _Time.text = temp_servertime.ToString();
    }

    public void ClickTimeCall()
    {
        StartCoroutine(CurTimeCall());
    }

    /// <summary>
    /// Sets the first-start flag again before reloading "Main", so Start runs the full logo,
    /// network and data-load path.
    /// </summary>
    public void ReScene()
    {
        MonoSingleton<GameInfoManager>.instance._IsFirstStart = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Replays the logo on a first start (the logo calls StartGameApp when done); otherwise it
    /// starts the menu sound and restores the page through CheckUserData.
    /// </summary>
    public void StartApp()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsFirstStart)
        {
            _LogoManagerObj.SetActive(true);
            StartCoroutine(PlayLogo());
        }
        else
        {
            CheckUserData();
        }
    }

    /// <summary>
    /// The load popup shown here is closed by CheckerGPGSLogin once login and loading settle, or at
    /// once when offline.
    /// </summary>
    public void CheckNetwork_GPGLogin()
    {
        MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(true);
        StartCoroutine(CheckerGPGSLogin());
    }

    /// <summary>
    /// The first loop waits for sign-in, which triggers LoadGame, or for GPGSManager to stop
    /// authenticating. The second loop keeps the popup open until the first data load finishes, or
    /// ends at once if sign-in failed, then asks pages to refresh.
    /// </summary>
    private IEnumerator CheckerGPGSLogin()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsOnline)
        {
            if (Social.localUser.authenticated)
            {
                MonoSingleton<GameInfoManager>.instance.LoadGame();
            }
            else
            {
                MonoSingleton<GPGSManager>.instance.InitializeGPGS();
                while (true)
                {
                    if (Social.localUser.authenticated)
                    {
                        MonoSingleton<GameInfoManager>.instance.LoadGame();
                        break;
                    }
                    if (!MonoSingleton<GPGSManager>.instance._IsAuthenticating)
                        break;
                    yield return null;
                }

                while (true)
                {
                    //로그인하지 못했으면 불러오기 없이 닫는다
                    if (MonoSingleton<GameInfoManager>.instance._IsFirstDataLoad == true || !Social.localUser.authenticated)
                    {
                        MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                        GameDataManager.SendProtocalMSG("RefreshPage");
                        break;
                    }

                    yield return null;
                }
            }
        }
        else
        {
            MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Loads the game if the user is already signed in; otherwise it only starts sign-in and does
    /// not wait for the result.
    /// </summary>
    private IEnumerator ConfirmGPGSLogin()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsOnline)
        {
            if (Social.localUser.authenticated)
            {
                MonoSingleton<GameInfoManager>.instance.LoadGame();
                MonoSingleton<GameInfoManager>.instance._IsFirstStart = false;
            }
            else
            {
                MonoSingleton<GPGSManager>.instance.InitializeGPGS();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Starts a login only when none is running and the user is not signed in yet. The LOGINTYPE
    /// decides which Play Games screen opens after success.
    /// </summary>
    public void OnLoginProcessing(LOGINTYPE type)
    {
        if (_IsLogining)
            return;

        if (Social.localUser.authenticated == false)
        {
            StartCoroutine(OnGPGSLogin(type));
        }
    }

    /// <summary>
    /// Marks the app online only when the network check passes, then gives sign-in about three
    /// seconds of frame time before giving up. On success it opens the screen asked for by type,
    /// unless PageSelect ran in the meantime.
    /// </summary>
    private IEnumerator OnGPGSLogin(LOGINTYPE type)
    {
        float temp_time = 0f;
        _IsChangePage = false;

        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            MonoSingleton<GameInfoManager>.instance._IsOnline = true;
            _IsLogining = true;

            if (Social.localUser.authenticated)
            {
                _IsLogining = false;
            }
            else
            {
                MonoSingleton<GPGSManager>.instance.InitializeGPGS();

                while (true)
                    {
                        if (Social.localUser.authenticated)
                        {
                            if (!_IsChangePage)
                            {
                                if (type == LOGINTYPE.LOGIN_ACHIEVEMENT)
                                    GPGShowAchivement();
                                else if (type == LOGINTYPE.LOGIN_LANK)
                                    GPGShowLank();
                            }
                            _IsLogining = false;
                            break;
                        }

                        // Timeout path: _IsLogining is cleared so a later OnLoginProcessing call
                        // can try again.
                        if (temp_time > 3.0f)
                        {
                            _IsLogining = false;
                            break;
                        }
                        // Counts real frame time, so the three-second limit is about 180 frames at
                        // 60 fps.
                        temp_time += Time.deltaTime;
                        yield return null;
                    }
            }
        }
        yield return null;
    }

    /// <summary>
    /// When online, it starts the cloud load and reads the local data at once, then lets
    /// ProcessForLoadedData pick one when the cloud result arrives. When offline, it uses the local
    /// database only and creates and saves new user info if none exists.
    /// </summary>
    private void ConfirmAppForNetwork(bool value)
    {
        if (value)
        {
            MonoSingleton<GameInfoManager>.instance._IsOnline = true;
            MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(true);
            MonoSingleton<GPGSManager>.instance.InitializeGPGS();
            // Must start before ProcessForLoadedData, because that coroutine waits for the
            // _D_Load_PR result this load produces.
            LoadUserDataForGoogleCloud();
            LoadLocalUserData();
            StartCoroutine(ProcessForLoadedData());
        }
        else
        {
            MonoSingleton<GameInfoManager>.instance._IsOnline = false;
            StartCoroutine(ShowToastNotNetwork());
            MonoSingleton<UserDataManager>.instance._UserInfo = MonoSingleton<LocalDatabase>.instance.GetUserData();

            if (MonoSingleton<UserDataManager>.instance._UserInfo == null)
            {
                MonoSingleton<UserDataManager>.instance.InitUserInfo();
                MonoSingleton<LocalDatabase>.instance.SetUserData();
            }
            
        }
    }

    /// <summary>
    /// Waits five seconds before showing the no-network toast, so it appears after the startup
    /// logo.
    /// </summary>
    private IEnumerator ShowToastNotNetwork()
    {
        yield return new WaitForSeconds(5.0f);
        ShowToastPopup();
    }

    /// <summary>
    /// Both toast labels get the same text entry, and the toast gets a delay of 2.
    /// </summary>
    public void ShowToastPopup()
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 723);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 723);
        _ToastPopup.GetComponent<ToastPopup>()._Delay = 2;

        // An active toast is turned off and on again so its enable handling runs once more and its
        // display restarts.
        if (_ToastPopup.activeSelf)
        {
            _ToastPopup.SetActive(false);
            _ToastPopup.SetActive(true);
        }
        else
        {
            _ToastPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Reads the local user data. If none exists, it initialises fresh user info in UserDataManager
    /// and keeps a reference to that object as the local copy.
    /// </summary>
    public void LoadLocalUserData()
    {
        _TempLocalUserInfo = MonoSingleton<LocalDatabase>.instance.GetUserData();

        if (_TempLocalUserInfo == null)
        {
            MonoSingleton<UserDataManager>.instance.InitUserInfo();
            _TempLocalUserInfo = new UserInfo();
            _TempLocalUserInfo = MonoSingleton<UserDataManager>.instance._UserInfo;
        }
        _LocalDataLoaded = true;
    }

    /// <summary>
    /// Waits up to ten seconds for the cloud load result and then chooses which copy becomes
    /// UserDataManager._UserInfo. A higher _DataVersion wins. If the local copy wins, it is pushed
    /// to the cloud through SaveGooglePlayGame, which later closes the popup. If the cloud copy
    /// wins, it is written to the local database. On a tie the cloud copy is used. A failed load
    /// falls back to the local copy.
    /// </summary>
    private IEnumerator ProcessForLoadedData()
    {
        float temp_Time = 0f;

        while (true)
        {
            temp_Time += Time.deltaTime;

            // Timeout path: the local copy is used and the popup closes, whatever the cloud
            // returns later.
            if (temp_Time > 10.0f)
            {
                MonoSingleton<UserDataManager>.instance._UserInfo = _TempLocalUserInfo;
                MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                break;
            }

            if (_D_Load_PR != DATALOAD_PROCESS_RESULT.NONE)
            {
                if (_D_Load_PR == DATALOAD_PROCESS_RESULT.SUCCESS)
                {
                    if (_LocalDataLoaded)
                    {
                        // Version 0 marks a cloud save that has not been written yet, so any local
                        // progress has a higher version and replaces it.
                        if (_TempUserInfo._DataVersion == 0)
                        {
                            if (_TempUserInfo._DataVersion < _TempLocalUserInfo._DataVersion)
                            {
                                // A no-ads purchase recorded in the current user info, in
                                // GameInfoManager or in the local copy is kept on whichever copy
                                // is adopted, so switching copies cannot drop it.
                                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true ||
                                    MonoSingleton<GameInfoManager>.instance._IsNoADs == true ||
                                    _TempLocalUserInfo._IsNoADs == true)
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempLocalUserInfo;
                                    MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
                                }
                                else
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempLocalUserInfo;
                                }
                                
                                // The popup stays open here; SaveGooglePlayGame closes it once
                                // GameInfoManager reports the save done.
                                StartCoroutine(SaveGooglePlayGame());
                                _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                                break;
                            }
                            else if (_TempUserInfo._DataVersion > _TempLocalUserInfo._DataVersion)
                            {
                                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true ||
                                    MonoSingleton<GameInfoManager>.instance._IsNoADs == true ||
                                    _TempLocalUserInfo._IsNoADs == true)
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                    MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
                                }
                                else
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                }
                                
                                // The newer cloud copy is written to the local database so the two
                                // stay in step.
                                MonoSingleton<LocalDatabase>.instance.SetUserData();
                                MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                                _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                                break;
                            }
                            else if (_TempUserInfo._DataVersion == _TempLocalUserInfo._DataVersion)
                            {
                                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true ||
                                   MonoSingleton<GameInfoManager>.instance._IsNoADs == true ||
                                    _TempLocalUserInfo._IsNoADs == true)
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                    MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
                                }
                                else
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                }
                                
                                MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                                _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                                break;
                            }
                        }
                        else if (_TempUserInfo._DataVersion != 0)
                        {
                            // For example, cloud version 12 and local version 9: the cloud copy is
                            // adopted and the popup closes.
                            if (_TempUserInfo._DataVersion > _TempLocalUserInfo._DataVersion)
                            {
                                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true ||
                                    MonoSingleton<GameInfoManager>.instance._IsNoADs == true ||
                                    _TempLocalUserInfo._IsNoADs == true)
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                    MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
                                }
                                else
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                }
                                
                                MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                                _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                                break;
                            }
                            else if (_TempUserInfo._DataVersion < _TempLocalUserInfo._DataVersion)
                            {
                                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true ||
                                    MonoSingleton<GameInfoManager>.instance._IsNoADs == true ||
                                    _TempLocalUserInfo._IsNoADs == true)
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempLocalUserInfo;
                                    MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
                                }
                                else
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempLocalUserInfo;
                                }
                                
                                // For example, cloud version 9 and local version 12: the local
                                // copy is adopted and uploaded.
                                StartCoroutine(SaveGooglePlayGame());
                                _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                                break;
                            }
                            else if (_TempUserInfo._DataVersion == _TempLocalUserInfo._DataVersion)
                            {
                                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true ||
                                    MonoSingleton<GameInfoManager>.instance._IsNoADs == true ||
                                    _TempLocalUserInfo._IsNoADs == true)
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempUserInfo;
                                    MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
                                }
                                else
                                {
                                    MonoSingleton<UserDataManager>.instance._UserInfo =  _TempUserInfo;
                                }

                                // On a tie the no-ads flag is then taken from GameInfoManager, and
                                // the result is written to the local database.
                                MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = MonoSingleton<GameInfoManager>.instance._IsNoADs;
                                MonoSingleton<LocalDatabase>.instance.SetUserData();
                                MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                                _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    //유저정보가 없으면 로컬에서 가져옴
                    MonoSingleton<UserDataManager>.instance._UserInfo = _TempLocalUserInfo;
                    MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                    _D_Load_PR = DATALOAD_PROCESS_RESULT.NONE;
                    break;
                }
            }
            // A result of SUCCESS before the local data is loaded keeps the loop waiting, still
            // inside the ten-second limit.
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Entry point for the Game Center load; the result arrives through _D_Load_PR.
    /// </summary>
    public void LoadUserDataForICloud()
    {
        StartCoroutine(LoginAppleGameCenter());
    }

    public void LoadUserDataForGoogleCloud()
    {
        StartCoroutine(LoginGooglePlayGame());
    }
    //AGC start
    private IEnumerator LoginAppleGameCenter()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsOnline)
        {
            MonoSingleton<AGCManager>.instance.GameLoadForIOS();
            while (true)
            {
                if (_D_Load_PR != DATALOAD_PROCESS_RESULT.NONE)
                {
                    switch (_D_Load_PR)
                    {
                        case DATALOAD_PROCESS_RESULT.SUCCESS:
                            GameDataManager.SendProtocalMSG("RefreshPage");
                            break;
                        case DATALOAD_PROCESS_RESULT.FAIL:
                            GameDataManager.SendProtocalMSG("RefreshPage");
                            break;
                    }
                    break;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// An already signed-in user only triggers the cloud load. Otherwise it starts sign-in, waits
    /// with no timeout for authentication, loads, then waits for the load result and asks pages to
    /// refresh.
    /// </summary>
    private IEnumerator LoginGooglePlayGame()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsOnline)
        {
                if (Social.localUser.authenticated)
                {
                    MonoSingleton<GPGSManager>.instance.OnLoadFromCloud();
                }
                else
                {
                    MonoSingleton<GPGSManager>.instance.InitializeGPGS();
                    while (true)
                    {
                        if (Social.localUser.authenticated)
                        {
                            MonoSingleton<GPGSManager>.instance.OnLoadFromCloud();
                            break;
                        }
                        yield return null;
                    }

                    while (true)
                    {
                        if (_D_Load_PR != DATALOAD_PROCESS_RESULT.NONE)
                        {
                            switch (_D_Load_PR)
                            {
                                case DATALOAD_PROCESS_RESULT.SUCCESS:
                                    GameDataManager.SendProtocalMSG("RefreshPage");
                                    break;
                                case DATALOAD_PROCESS_RESULT.FAIL:
                                    GameDataManager.SendProtocalMSG("RefreshPage");
                                    break;
                            }
                            break;
                        }
                        yield return null;
                    }
                }
        }
        yield return null;
    }

    /// <summary>
    /// Starts the iOS save and closes the load popup once GameInfoManager reports it done, then
    /// waits another two seconds before the coroutine ends.
    /// </summary>
    private IEnumerator SaveAppleGameCenter()
    {
        MonoSingleton<AGCManager>.instance.GameSaveForIOS();
        while (true)
        {
            if (MonoSingleton<GameInfoManager>.instance._IsAppleDataSave)
            {
                MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                GameDataManager.SendProtocalMSG("RefreshPage");
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(2.0f);
    }
    //AGC end

    private IEnumerator SaveGooglePlayGame()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsOnline)
        {
            if (Social.localUser.authenticated)
            {
                MonoSingleton<GameInfoManager>.instance.SaveGame();

                while (true)
                {
                    if (MonoSingleton<GameInfoManager>.instance._IsGoogleDataSave)
                    {
                        MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                        GameDataManager.SendProtocalMSG("RefreshPage");
                        break;
                    }
                    yield return null;
                }
            }
            else
            {
                MonoSingleton<GPGSManager>.instance.InitializeGPGS();
                while (true)
                {
                    if (Social.localUser.authenticated)
                    {
                        MonoSingleton<GameInfoManager>.instance.SaveGame();
                        break;
                    }
                    yield return null;
                }
                while (true)
                {
                    if (MonoSingleton<GameInfoManager>.instance._IsGoogleDataSave)
                    {
                        MonoSingleton<GameInfoManager>.instance._LoadPopup.SetActive(false);
                        GameDataManager.SendProtocalMSG("RefreshPage");
                        break;
                    }
                    yield return null;
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Starts the menu music before CheckUserData_Define runs.
    /// </summary>
    private void CheckUserData()
    {
        MonoSingleton<SoundManager>.instance.AndroidSoundInit();
        MonoSingleton<SoundManager>.instance.PlayBGM(BGMCLIP.BGM_MANU);
        CheckUserData_Define();
    }

    /// <summary>
    /// On a first start a signed-in user loads at once; otherwise ConfirmGPGSLogin starts sign-in.
    /// The menu is restored either way without waiting.
    /// </summary>
    public void CheckUserData_Define()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsFirstStart)
        {
            if (Social.localUser.authenticated)
            {
                MonoSingleton<GameInfoManager>.instance.LoadGame();
                MonoSingleton<GameInfoManager>.instance._IsFirstStart = false;
            }
            else
            {
                StartCoroutine(ConfirmGPGSLogin());
            }
        }
        StartGameApp();
    }

    /// <summary>
    /// Resets to menu state: the game mode is cleared, any Photon room is left and the connection
    /// closed, and the time scale goes back to 1. It then reopens the page stored in
    /// GameInfoManager._CurMenuState.
    /// </summary>
    public void StartGameApp()
    {
        MonoSingleton<SoundManager>.instance.AndroidSoundInit();
        MonoSingleton<SoundManager>.instance.PlayBGM(BGMCLIP.BGM_MANU);
        MonoSingleton<GameInfoManager>.instance._GameMode = GameMode.NONE;

        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.room != null)
                PhotonNetwork.LeaveRoom();

            PhotonNetwork.Disconnect();
        }

        Time.timeScale = 1.0f;

        // Only the lobby, infinite and VS pages are restored; any other stored page, garage
        // included, falls back to the main title.
        PAGE nextPage = MonoSingleton<GameInfoManager>.instance._CurMenuState;
        string nowpage = "MainTitle";

        if (nextPage == PAGE.P_LOBBY)
        {
            nowpage = "Lobby";
            // The earth light is turned off on pages other than the main title.
            _EarthLight.SetActive(false);
        }
        else if (nextPage == PAGE.P_INFINITE)
        {
            nowpage = "Infinite";
            _EarthLight.SetActive(false);
        }
        else if (nextPage == PAGE.P_VS)
        {
            nowpage = "MultiPlay";
            _EarthLight.SetActive(false);
        }
        else
        {
            nextPage = PAGE.P_MAINTITLE;
            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.MAINMENU_PAGE;
            nowpage = "MainTitle";
        }

        switch (nextPage)
        {
            case PAGE.P_LOBBY:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.STAGE_PAGE;
                break;
            case PAGE.P_INFINITE:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INFINITY_PAGE;
                break;
            case PAGE.P_VS:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.MULTI_PAGE;
                break;
            case PAGE.P_GARAGE:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.GARAGE;
                break;
        }

        // Each page whose name differs from nowpage is turned off, and the "Lobby" object is
        // cached in _stagePage while looping.
        foreach (GameObject obj in UIPages)
        {
            if (obj.name == "Lobby")
                _stagePage = obj;

            if (obj.name == nowpage)
            {
                obj.SetActive(true);
                _curPage = nextPage;
                _curObj = obj;
            }
            else
            {
                obj.SetActive(false);
            }
        }
        // Runs after the page is active so the key label on that page can be found.
        OnAnimationAddingKey(nextPage);
    }

    /// <summary>
    /// At two alpha per second the logo fades in for about 0.5 s, holds for 1 s, fades out for
    /// about 0.5 s, then the background fades for about 0.5 s.
    /// </summary>
    private IEnumerator PlayLogo()
    {
        float temp_alpha = 0f;

        while (true)
        {
            temp_alpha += Time.smoothDeltaTime * 2f;
            _Logo.alpha = temp_alpha;
            if (temp_alpha >= 1f)
            {
                _Logo.alpha = 1f;
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        while (true)
        {
            temp_alpha -= Time.smoothDeltaTime * 2f;
            _Logo.alpha = temp_alpha;

            if (temp_alpha <= 0f)
                break;
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        // The background fade restarts from full opacity, whatever the logo fade left in
        // temp_alpha.
        temp_alpha = 1;

        while (true)
        {
            temp_alpha -= Time.smoothDeltaTime * 2f;
            _LogoBackGround.alpha = temp_alpha;

            if (temp_alpha <= 0f)
                break;
            yield return null;
        }

        // The menu starts while the logo background is already clear, and the logo root is turned
        // off half a second later.
        StartGameApp();
        yield return new WaitForSeconds(0.5f);

        _LogoManagerObj.SetActive(false);
    }

    /// <summary>
    /// Finds the old and new page objects by name, stores the new page in GameInfoManager, sets the
    /// back-button state and resets the dust particles. The old page's CPage then gets the new page
    /// object to finish the switch. A page whose name is not found leaves its object null.
    /// </summary>
    public void PageSelect(PAGE page)
    {
        _IsChangePage = true;
        _prePage = _curPage;
        _curPage = page;

        _preObj = null;
        _curObj = null;

        switch (_prePage)
        {
            case PAGE.P_MAINTITLE:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "MainTitle":
                            _preObj = obj;
                            break;
                    }
                }
                break;
            case PAGE.P_LOBBY:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Lobby":
                            _preObj = obj;
                            break;
                    }
                }
                break;
            case PAGE.P_OPTION:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Option":
                            _preObj = obj;
                            break;
                    }
                }
                break;
            case PAGE.P_CREDIT:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Credit":
                            _preObj = obj;
                            break;
                    }
                }
                break;
            case PAGE.P_INFINITE:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Infinite":
                            _preObj = obj;
                            break;
                    }
                }
                break;
            case PAGE.P_GARAGE:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Garage":
                            _preObj = obj;
                            break;
                    }
                }
                break;
            case PAGE.P_VS:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "MultiPlay":
                            _preObj = obj;
                            break;
                    }
                }
                break;
        }

        switch (page)
        {
            case PAGE.P_MAINTITLE:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "MainTitle":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_MAINTITLE;
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.MAINMENU_PAGE;
                            // Menu pages use small, dense dust (size 0.015, up to 2000 particles);
                            // the infinite and VS pages use larger, sparser dust (0.05, 600).
                            SetParticle(0.015f, 2000);
                            break;
                    }
                }
                break;
            case PAGE.P_LOBBY:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Lobby":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_LOBBY;
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.STAGE_PAGE;
                            SetParticle(0.015f, 2000);
                            break;
                    }
                }
                break;
            case PAGE.P_OPTION:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Option":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_OPTION;
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.OPTION_PAGE;
                            SetParticle(0.015f, 2000);
                            break;
                    }
                }
                break;
            case PAGE.P_CREDIT:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Credit":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_CREDIT;
                            // The credit page sets the back-button state to NONE.
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.NONE;
                            SetParticle(0.015f, 2000);
                            break;
                    }
                }
                break;
            case PAGE.P_INFINITE:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Infinite":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_INFINITE;
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INFINITY_PAGE;
                            SetParticle(0.05f, 600);
                            break;
                    }
                }
                break;
            case PAGE.P_GARAGE:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "Garage":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_GARAGE;
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.GARAGE;
                            SetParticle(0.015f, 2000);
                            break;
                    }
                }
                break;
            case PAGE.P_VS:
                foreach (GameObject obj in UIPages)
                {
                    switch (obj.name)
                    {
                        case "MultiPlay":
                            _curObj = obj;
                            MonoSingleton<GameInfoManager>.instance._CurMenuState = PAGE.P_VS;
                            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.MULTI_PAGE;
                            SetParticle(0.05f, 600);
                            break;
                    }
                }
                break;
        }
        StartCoroutine(FadeChangePage_new(_preObj, _curObj));
    }

    /// <summary>
    /// The system is stopped before start size and maximum count change, then played again so new
    /// particles use the new values.
    /// </summary>
    private void SetParticle(float startsize, int maxparticles)
    {
        _DustPS.Stop();
        _DustPS.startSize = startsize;
        _DustPS.maxParticles = maxparticles;
        _DustPS.Play();
    }

    /// <summary>
    /// Calls OnEndPageEvent with the next page object on the old page's CPage; the shown code does
    /// not activate cobj here.
    /// </summary>
    private IEnumerator FadeChangePage_new(GameObject pobj, GameObject cobj)
    {
        pobj.GetComponent<CPage>().OnEndPageEvent(cobj);
        yield return null;
    }

    /// <summary>
    /// This variant ends the old page without an argument, waits one frame, then activates the new
    /// page itself.
    /// </summary>
    private IEnumerator FadeChangePage_new2(GameObject pobj, GameObject cobj)
    {
        pobj.GetComponent<CPage>().OnEndPageEvent();
        yield return null;
        cobj.SetActive(true);
    }

    public void EndPage(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// Cross-fades two panels at five alpha per second. It stops when the old panel reaches 0,
    /// which also turns it off, or when the new one reaches 1, whichever comes first.
    /// </summary>
    private IEnumerator FadeChangePage(UIPanel prepanel, UIPanel curpanel)
    {
        curpanel.gameObject.SetActive(true);
        float temp_val = 0f;

        while (true)
        {
            yield return null;
            temp_val = Time.smoothDeltaTime * 5f;

            prepanel.alpha -= temp_val;
            curpanel.alpha += temp_val;

            if (prepanel.alpha <= 0f)
            {
                prepanel.alpha = 0f;
                prepanel.gameObject.SetActive(false);
                break;
            }
            else if (curpanel.alpha >= 1f)
            {
                curpanel.alpha = 1f;
                break;
            }
        }
    }

    public void ChangeMainTitlePage()
    {
        PageSelect(PAGE.P_MAINTITLE);
    }

    public void ChangeLobbyPage()
    {
        PageSelect(PAGE.P_LOBBY);
    }

    public void ChangeOptionPage()
    {
        PageSelect(PAGE.P_OPTION);
    }

    public void ChangeCreditPage()
    {
        PageSelect(PAGE.P_CREDIT);
    }

    public void ChangeInfinitePage()
    {
        PageSelect(PAGE.P_INFINITE);
    }

    public void ChangeGaragePage()
    {
        PageSelect(PAGE.P_GARAGE);
    }

    public void ChangeVSPage()
    {
        PageSelect(PAGE.P_VS);
    }

    public void InappInit()
    {
    
        MonoSingleton<InAppPurchaser>.instance.OnInit();
    }

    /// <summary>
    /// Shows the shop popup object already in the scene; ShowKryStore creates a separate shop from
    /// a prefab instead.
    /// </summary>
    public void OpenShop()
    {
        _ShopPopup.SetActive(true);
    }

    /// <summary>
    /// The credit panel is activated before its fade so the alpha changes are visible; at four
    /// alpha per second a fade from 0 takes about 0.25 s.
    /// </summary>
    public void ShowCredit()
    {
        _CreditTex.gameObject.SetActive(true);
        StartCoroutine(ShowCreditTex());
    }

    private IEnumerator ShowCreditTex()
    {
        while (true)
        {
            _CreditTex.alpha += Time.smoothDeltaTime * 4f;

            if (_CreditTex.alpha >= 1f)
            {
                _CreditTex.alpha = 1f;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Loads "Prefabs/UI/ShopPopup_T2" from Resources and creates it at the origin with unit scale
    /// and no parent.
    /// </summary>
    public void ShowKryStore()
    {
        GameObject _kryobj = Resources.Load("Prefabs/UI/ShopPopup_T2") as GameObject;
        GameObject temp_shop = GameObject.Instantiate(_kryobj, new Vector3(0, 0, 0), Quaternion.identity);
        temp_shop.transform.localPosition = Vector3.zero;
        temp_shop.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Guarded by _IsOnGarage: once set, later calls return at once until something clears it.
    /// Leaving the VS page first resets the multiplayer lobby through SetMultiInit.
    /// </summary>
    public void OnGaragePage()
    {
        if (_IsOnGarage)
            return;

        _IsOnGarage = true;

        if (_curPage == PAGE.P_VS)
        {
            MonoSingleton<MultiLobby>.instance.SetMultiInit();
        }
        ChangeGaragePage();
    }

    /// <summary>
    /// The back-button state goes back to the option page before the credit panel fades out and is
    /// turned off.
    /// </summary>
    public void ExitCredit()
    {
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.OPTION_PAGE;
        StartCoroutine(ExitCreditTex());
    }

    private IEnumerator ExitCreditTex()
    {
        while (true)
        {
            _CreditTex.alpha -= Time.smoothDeltaTime * 4f;

            if (_CreditTex.alpha <= 0f)
            {
                _CreditTex.alpha = 0f;
                _CreditTex.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Switches the music setting between 1 and 2. Music starts again only when the setting becomes
    /// 1, and any value other than 1 becomes 1. The option page is refreshed after either change.
    /// </summary>
    public void SetBgmOption()
    {
        if (MonoSingleton<LocalDatabase>.instance.IsOnBGM == 1)
        {
            MonoSingleton<LocalDatabase>.instance.IsOnBGM = 2;
        }
        else
        {
            MonoSingleton<LocalDatabase>.instance.IsOnBGM = 1;
            MonoSingleton<SoundManager>.instance.PlayBGM(BGMCLIP.BGM_MANU);
        }
        _OptionPage.RefreshOptionPage();
    }

    /// <summary>
    /// Switches the effect setting between 1 and 2 in the same way, with no sound started, then
    /// refreshes the option page.
    /// </summary>
    public void SetEffectOption()
    {
        if (MonoSingleton<LocalDatabase>.instance._IsOnEFM == 1)
        {
            MonoSingleton<LocalDatabase>.instance.IsOnEFM = 2;
        }
        else
        {
            MonoSingleton<LocalDatabase>.instance.IsOnEFM = 1;
        }
        _OptionPage.RefreshOptionPage();
    }

    public void OnDestroyRT()
    {

        StartCoroutine(OnDestroyRT_());
    }

    /// <summary>
    /// Waits one second, then destroys the garage render texture clone found by its instance name.
    /// </summary>
    public IEnumerator OnDestroyRT_()
    {
        yield return new WaitForSeconds(1f);
        GameObject temp_GarageRT = GameObject.Find("GarageRTexture(Clone)");
        GameObject.DestroyImmediate(temp_GarageRT);
    }

    /// <summary>
    /// Formats a byte count in the largest unit whose truncated value is at least 1, dividing by
    /// 1024 at each step. For example, 5,000,000 gives 4882 KB and then 4 MB, so it returns "4MB";
    /// 1000 stays "1000B".
    /// </summary>
    private string sizeToString(uint size)
    {
        uint temp_kb = 0;

        if (size == 0)
        {
            return size + "B";
        }

        temp_kb = (uint)(size / 1024d);
       
        if (temp_kb == 0)
        {
            return size + "B";
        }

        uint temp_mb = (uint)(temp_kb / 1024d);

        if (temp_mb == 0)
        {
            return temp_kb + "KB";
        }

        uint temp_gb = (uint)(temp_mb / 1024d);

        if (temp_gb == 0)
        {
            return temp_mb + "MB";
        }

        uint temp_tb = (uint)(temp_gb / 1024d);

        if (temp_tb == 0)
        {
            return temp_gb + "GB";
        }

        return temp_tb + "TB";
    }

    public void OpenFaceBookPage()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio-000000000000000/");
    }

    /// <summary>
    /// Sets NoticePopup's InAppPurchase text to a confirmation question.
    /// </summary>
    public void InAppBtn()
    {
        NoticePopup.instance.InAppPurchase =
                   "Do you really want to buy it?";
    }

    public void GPGShowLank()
    {
        MonoSingleton<GPGSManager>.instance.ShowLeaderboard();
    }

    public void GPGShowAchivement()
    {
        MonoSingleton<GPGSManager>.instance.ShowAchievement();
    }

    /// <summary>
    /// Sends the skill type to NetworkManager's skill data update, with false as the second
    /// argument.
    /// </summary>
    public void SavingUserSkillData(SKILLTYPE _SkillType)
    {
        MonoSingleton<NetworkManager>.instance.RenewalUserDataForSkill(_SkillType, false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
        }
    }

    /// <summary>
    /// Adds up the runtime memory of every loaded texture and marks those above 10 MiB (10485760
    /// bytes). The count, total and status stay local to the method.
    /// </summary>
    private void TestTexture()
    {
        var textures = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
        string status = "(Big)";

        int count = 0;
        uint totalMemUsed = 0;
        foreach (Texture t in textures)
        {
            long tSize = UnityEngine.Profiling.Profiler.GetRuntimeMemorySizeLong(t);
            if (tSize > 10485760)
            {
                status = "- (Big)";
            }
            else
            {
                status = string.Empty;
            }

            totalMemUsed = totalMemUsed + (uint)tSize;
            count += 1;
        }
    }

    /// <summary>
    /// Plays the key-count animation only when GameInfoManager holds new keys and the page is the
    /// lobby, infinite or VS page. The label starts at the count before the gain: _KeyMoney minus
    /// _AccumulateKeys.
    /// </summary>
    public void OnAnimationAddingKey(PAGE page)
    {
        if(MonoSingleton<GameInfoManager>.instance._AccumulateKeys <= 0)
        {
            return;
        }

        if (page == PAGE.P_MAINTITLE || page == PAGE.P_CREDIT || page == PAGE.P_GARAGE || page == PAGE.P_OPTION || page == PAGE.P_NULL)
            return;

        switch (page)
        {
            case PAGE.P_LOBBY:
                _MainKeyObj = _LobbyKeyTrans;
                break;
            case PAGE.P_INFINITE:
                _MainKeyObj = _InfinityKeyTrans;
                break;
            case PAGE.P_VS:
                _MainKeyObj = _MultiPlayKeyTrans;
                break;
        }

        _KeyText = _MainKeyObj.Find("Back").Find("NumTxt").gameObject.GetComponent<UILabel>();
        // From here _MainKeyObj points at the key image, so OnKeyEffect parents its effects there;
        // the switch above sets it again on each call.
        _MainKeyObj = _MainKeyObj.Find("Back").Find("KeyImg");
        int temp_getKey = 0;
        temp_getKey = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney - MonoSingleton<GameInfoManager>.instance._AccumulateKeys;
        _KeyText.text = temp_getKey.ToString();
        StartCoroutine(OnKeyCountAnimation(temp_getKey, MonoSingleton<GameInfoManager>.instance._AccumulateKeys, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney));
    }

    /// <summary>
    /// Repeats the key sound every 0.05 s until _IsAnimSnd is cleared, which OnKeyEffect does when
    /// it stops.
    /// </summary>
    private IEnumerator OnKeyAnimSound()
    {
        _IsAnimSnd = true;
        while(true)
        {
            if(!_IsAnimSnd)
            {
                break;
            }
            MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_GETKEY);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Spawns a pooled "MenuKeyEffect" under the key image every 0.05 s at a fixed local offset
    /// until _IsKeyAnim is cleared.
    /// </summary>
    private IEnumerator OnKeyEffect()
    {
        _IsKeyAnim = true;
        while (true)
        {
            if(!_IsKeyAnim)
            {
                _IsAnimSnd = false;
                break;
            }
            GameObject temp_keyEff = MonoSingleton<MenuPoolManager>.instance.Instantiate("MenuKeyEffect");
            temp_keyEff.transform.parent = _MainKeyObj;
            temp_keyEff.transform.localPosition = new Vector3(-204f, -50.2f, 0);
            temp_keyEff.transform.localScale = Vector3.one;
            temp_keyEff.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Counts the label from prekeycnt up to curkeycnt, adding addkeycnt * 0.017 each frame, so the
    /// climb takes about 59 frames, or about one second at 60 fps. For example, 50 to 150 with 100
    /// added goes up by 1.7 per frame. The final frame snaps to curkeycnt and stops the effects.
    /// </summary>
    private IEnumerator OnKeyCountAnimation(int prekeycnt, int addkeycnt, int curkeycnt)
    {
        float temp_keycnt = prekeycnt;
        float temp_maxNum = 0;
        // OnAnimationAddingKey returns early when the key total is 0 or less, so this step is
        // always positive and the loop ends.
        temp_maxNum = addkeycnt * 0.017f;
        StartCoroutine(OnKeyEffect());
        StartCoroutine(OnKeyAnimSound());
        while (true)
        {
            if (temp_keycnt >= curkeycnt)
            {
                _IsKeyAnim = false;
                temp_keycnt = curkeycnt;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", temp_keycnt).ToString();
                _KeyText.text = temp_CName;
                break;
            }
            else
            {
                temp_keycnt += temp_maxNum;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", (int)temp_keycnt).ToString();
                _KeyText.text = temp_CName;
            }
            yield return null;
        }
    }
}
