/*
 * Drives the multiplayer lobby screen. It shows the local player's record and runs the matchmaking
 * search with a rolling placeholder on the opponent's card. It then reveals the opponent's record
 * one field at a time and loads the versus scene. MatchMakingInit starts the rolling text, the
 * looping search sound and the Photon connection. EnemyUserDataReceived stores the opponent's data
 * and starts ReadyToStartVS, which slides the enemy car in, reveals each field and calls
 * OnStartMulti. The _Is...Done flags link the coroutines: each flag that is set freezes its label
 * in EnemyPlayerInfoRoll, and once all four are set that coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class MultiLobby : MonoSingleton<MultiLobby> {
        
    public Transform _PlayerCar;
    public Transform _EnemyCar;
    public MultiLobbyEnemyCar _MLEC;
    
    /// <summary>
    /// Read and cleared by ConfirmToJoinedEnemy, which waits for it to become true.
    /// </summary>
    public bool _IsMatchMaking = false;

    public GameObject _PrevBtn;    
    public GameObject _OptionBtn;
    public UIPanel _ShopBtn;
    public UIPanel _player1info;    
    public UIPanel _player2info;

    public GameObject _PlayerInfoObj;
    public UILabel _ID;
    public UILabel _Odds;
    public UILabel _TotalPlayCnt;
    public UILabel _Win;
    public UILabel _Twinningrate;
    public UILabel _Twins;
    public UILabel _Twinningstreak;
    public UISprite _StrakTex;

    public GameObject _EPlayerInfoObj;    
    public UILabel _EID;
    public UILabel _EOdds;
    public UILabel _ETotalPlayCnt;
    public UILabel _EWin;
    public UILabel _ETwinningrate;
    public UILabel _ETwins;
    public UILabel _ETwinningstreak;
    public UISprite _EStrakTex;
    public UILabel _LoadingTipTxt;
    public UILabel _MultiTipTxt;

    private LobbyCamera _LobbyCamera;
    public TitleObj _TitleObj;
    public UILabel _Searchtxt;
    public GameObject _3DBtnObj;

    /// <summary>
    /// Opponent state written by EnemyUserDataReceived. ReadyToStartVS sets the reveal flags below
    /// in the order name, odds, wins, plays.
    /// </summary>
    private string _EnemyID = "GUEST";
    private bool _IsCarDone = false;
    private bool _IsNameDone = false;
    private bool _IsOddsDone = false;
    private bool _IsWinsDone = false;
    private bool _IsPlaysDone = false;
    private bool _IsEnemyInfoSend = false;
    /// <summary>
    /// While this is true, OnSoundDrrrr replays the search sound every 0.05 seconds.
    /// </summary>
    private bool _IsDrrSnd = false;

    public UISprite slider;
    public UILabel _text;
    public UILabel _LTip;

    /// <summary>
    /// A single cached one-second wait that StartGameVS reuses.
    /// </summary>
    private WaitForSeconds _wait = new WaitForSeconds(1f);

    private int _Enemytotal = 0;
    private int _Enemywincnt = 0;
    private int _Enemywinstreak = 0;
    private int _Enemylosestreak = 0;
       

    /// <summary>
    /// Init runs from both OnEnable and Start, so the labels are refreshed each time the lobby is
    /// shown.
    /// </summary>
    private void OnEnable()
    {
        Init();        
    }

    void Start () {
        Init();    

        
    }
    public override void Init()
    {

        if (Social.localUser.authenticated)
        {
            _ID.text = string.Format("{0}", Social.localUser.userName);            
        }
        else{
            _ID.text = "GUEST";            
        }

        // The streak label shows the winning streak. When the winning streak is 0 it shows the
        // losing streak with the lose icon instead.
        int temp_Cnt = MonoSingleton<UserDataManager>.instance._UserInfo._WinningStreak;
        if (temp_Cnt == 0)
        {
            _StrakTex.spriteName = "icon_lose";
            _TotalPlayCnt.text = string.Format("{0}", MonoSingleton<UserDataManager>.instance._UserInfo._LosingStreak.ToString());
        }
        else
        {
            _StrakTex.spriteName = "icon_win";
            _TotalPlayCnt.text = string.Format("{0}", MonoSingleton<UserDataManager>.instance._UserInfo._WinningStreak.ToString());
        }


        float temp_odd = 0;
        // Win rate as a percentage: 7 wins in 12 plays gives 700 / 12 = 58.33.... The case of 0
        // wins and 0 plays is handled separately, so the division is skipped and the rate is 0.
        if(MonoSingleton<UserDataManager>.instance._UserInfo._WinCnt == 0 && MonoSingleton<UserDataManager>.instance._UserInfo._TotalPlayCnt == 0)
        {
            temp_odd = 0f;
        }else
        {
            temp_odd = (MonoSingleton<UserDataManager>.instance._UserInfo._WinCnt * 100)
                             / (float)MonoSingleton<UserDataManager>.instance._UserInfo._TotalPlayCnt;            
        }
        
        string temp_sodd = string.Empty;
        // Whole percentages print without decimals, so 50 stays "50". Other values keep one
        // decimal, so 58.33... becomes "58.3". The f2 in the Format call does not apply to a
        // string argument.
        if(temp_odd == (int)temp_odd)
        {
            temp_sodd = temp_odd.ToString();
        }else
        {
            temp_sodd = temp_odd.ToString("N1");
        }
        _Odds.text = string.Format("{0:f2}", temp_sodd);



        _Win.text = string.Format("{0}", MonoSingleton<UserDataManager>.instance._UserInfo._WinCnt.ToString());


        // Caches the LobbyCamera on this object; SetMultiInit checks it for null.
        _LobbyCamera = GetComponent<LobbyCamera>();

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_Twinningrate, 4);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_Twins, 5);

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ETwinningrate, 4);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ETwins, 5);

        _EStrakTex.spriteName = "icon_lose";
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_Searchtxt, 8);
    }

    public void MatchMakingInit()
    {
        // Setting both indices to -1 clears any map index from an earlier match before a new one
        // is received.
        MonoSingleton<GameInfoManager>.instance._MultiMapIndex = -1;
        MonoSingleton<GameInfoManager>.instance._MultiMapIndexMine = -1;

        // The coroutines are started by name so that StopMatching can stop them with
        // StopCoroutine(string).
        StartCoroutine("EnemyPlayerInfoRoll");
        StartCoroutine("OnSoundDrrrr");
        PhotonProtocol.instance.Connect();        
    }
    public void StopMatching()
    {
        // Clearing this flag ends OnSoundDrrrr on its next loop, since that coroutine is not
        // stopped by name.
        _IsDrrSnd = false;
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_Searchtxt, 8);
        PhotonProtocol.instance.LeaveRoom();
        // Labels that have already been revealed keep their values; the rest go back to "-".
        ResetEnemyPlayerInfo();
        StopCoroutine("ConfirmToJoinedEnemy");
        StopCoroutine("EnemyPlayerInfoRoll");
        StopCoroutine("ReadyToStartVS");
    }

    public void JoinToEnemyCar()
    {        
        StartCoroutine("EnemyCarAnimation");
    }
    private IEnumerator EnemyCarAnimation()
    {
        Vector3 temp_pos = _EnemyCar.localPosition;
        while (true)
        {
            // Slides the car left at 10 units per second until x reaches 1.8. It then clamps x
            // there and sets _IsCarDone for ReadyToStartVS.
            temp_pos.x -= Time.smoothDeltaTime * 10;

            if (temp_pos.x <= 1.8f)
            {
                temp_pos.x = 1.8f;
                _EnemyCar.localPosition = temp_pos;
                _IsCarDone = true;
                break;
            }           
            _EnemyCar.localPosition = temp_pos;
            yield return null;
        }
    }
    public void OnSearchCancel()
    {
        _IsDrrSnd = false;
        PhotonProtocol.instance.LeaveRoom();
        StopMatching();
    }
    private IEnumerator ReadyToStartVS()
    {
        bool isStarted = false;
        while (true)
        {
            if (isStarted)
                break;

            // _IsEnemyInfoSend is already true when EnemyUserDataReceived starts this coroutine,
            // so the reveal normally begins on the first frame.
            if (_IsEnemyInfoSend)
            {                
                _3DBtnObj.GetComponent<BoxCollider>().enabled = false;
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.NONE;
                JoinToEnemyCar();
            
                while (true)
                {
                    // Polls every frame until EnemyCarAnimation sets _IsCarDone.
                    if (_IsCarDone)
                    {
                        yield return new WaitForSeconds(0.5f);
                        // Each reveal sets its flag so that EnemyPlayerInfoRoll stops overwriting
                        // that label. The order is name, odds, wins, then streak, 0.5 seconds
                        // apart.
                        _EID.text = string.Format("{0}", _EnemyID);
                        _IsNameDone = true;
                        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_MULTIFINDDONE);

                        yield return new WaitForSeconds(0.5f);
                        float temp_odd = 0;
                        if (_Enemywincnt == 0 && _Enemytotal == 0)
                        {
                            temp_odd = 0f;
                        }
                        else
                        {
                            // Uses the same win-rate formula and formatting as Init, applied to
                            // the opponent's counts.
                            temp_odd = (_Enemywincnt * 100)
                                             / (float)_Enemytotal;
                        }
                        string temp_sodd = string.Empty;
                        if (temp_odd == (int)temp_odd)
                        {
                            temp_sodd = temp_odd.ToString();
                        }
                        else
                        {
                            temp_sodd = temp_odd.ToString("N1");
                        }
                        _EOdds.text = string.Format("{0:f2}", temp_sodd);
                        _IsOddsDone = true;
                        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_MULTIFINDDONE);

                        yield return new WaitForSeconds(0.5f);
                        _EWin.text = string.Format("{0}", _Enemywincnt.ToString());
                        _IsWinsDone = true;
                        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_MULTIFINDDONE);


                        yield return new WaitForSeconds(0.5f);
                        int temp_Cnt = _Enemywinstreak;                        
                        if (temp_Cnt == 0)
                        {
                            _EStrakTex.spriteName = "icon_lose";
                            _ETotalPlayCnt.text = string.Format("{0}", _Enemylosestreak.ToString());
                        }
                        else
                        {
                            _EStrakTex.spriteName = "icon_win";
                            _ETotalPlayCnt.text = string.Format("{0}", _Enemywinstreak.ToString());
                        }
                        _IsPlaysDone = true;
                        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_MULTIFINDDONE);
                        // Ends the looping search sound once every field has been shown.
                        _IsDrrSnd = false;


                        yield return new WaitForSeconds(0.5f);
                        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_STARTCAR);
                        OnStartMulti();
                        // isStarted makes the outer loop exit after the match starts.
                        isStarted = true;
                        break;
                    }
                    yield return null;
                }
            }
            yield return null;
        }        
    }

    private IEnumerator ConfirmToJoinedEnemy()
    {
        while (true)
        {
            // Consumes the _IsMatchMaking flag: the coroutine ends on the first frame the flag is
            // true and sets it back to false.
            if (_IsMatchMaking)
            {
                _IsMatchMaking = false;                
                break;
            }// _IsMatchMaking
            
            yield return null;
        }//while
    }

    public void ResetEnemyPlayerInfo()
    {
        // Only fields not yet revealed are reset, so a search cancelled partway through the reveal
        // keeps the values already shown.
        if (!_IsPlaysDone)
            _ETotalPlayCnt.text = string.Format("-");
        if (!_IsWinsDone)
            _EWin.text = string.Format("-");
        if (!_IsOddsDone)
            _EOdds.text = string.Format("-");
        if (!_IsNameDone)
            _EID.text = string.Format("-");
    }
    private IEnumerator OnSoundDrrrr()
    {
        _IsDrrSnd = true;
        while (true)
        {
            if (!_IsDrrSnd)
                break;
            MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_MULTIDRRR);
            yield return new WaitForSeconds(0.05f);
        }
    }
    private IEnumerator EnemyPlayerInfoRoll()
    {
        // Every 0.05 seconds, five random digits and six random letters fill the labels not yet
        // revealed. The coroutine ends once all four reveal flags are set.
        int[] temp_num = new int[5];
        int[] temp_char = new int[26];
        char[] temp_ch = new char[6];
        for (int i = 0; i < 26; ++i)
        {
            // 97 is the character code of 'a', so indices 0 to 25 map to 'a' through 'z'.
            temp_char[i] = 97 + i;
        }//a ~ z        
        while (true)
        {
            if (_IsPlaysDone && _IsWinsDone && _IsOddsDone && _IsNameDone)
                break;
            for (int i = 0; i <5; ++i)
            {
                temp_num[i] = UnityEngine.Random.Range(0, 10);
                
            }
            for (int i = 0; i <6; ++i)
            {
                temp_ch[i] = Convert.ToChar(temp_char[UnityEngine.Random.Range(0, 26)]);
            }
            if (!_IsPlaysDone)
                _ETotalPlayCnt.text = string.Format("{0}{1}{2}", temp_num[0], temp_num[1], temp_num[2]);
            if (!_IsWinsDone)
                _EWin.text = string.Format("{0}{1}{2}", temp_num[4], temp_num[3], temp_num[2]);
            // Digit positions are shared across labels. For example, digits {1,2,3,4,5} give plays
            // "123", wins "543" and odds "53.1".
            if (!_IsOddsDone)
                _EOdds.text = string.Format("{0}{1}.{2}", temp_num[4], temp_num[2], temp_num[0]);
            if (!_IsNameDone)
                _EID.text = new string(temp_ch);
            yield return new WaitForSeconds(0.05f);
        }


    }
    public void OnStartMulti()
    {
        // Adds one to _ADsCount and saves user data through LocalDatabase before the camera starts
        // the versus animation.
        ++MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount;
        MonoSingleton<LocalDatabase>.instance.SetUserData();
        _LobbyCamera.VSGameStart(); // 애니메이션 호출       
    }
    public void StartVS()
    {
        // Sets up GameInfoManager for a multiplayer game at stage 1, then loads the game scene
        // through StartGameVS.
        MonoSingleton<GameInfoManager>.instance._TempMultiUserInfo = new MultiUserInfo();
        MonoSingleton<GameInfoManager>.instance._TempMultiUserInfo._IsSaved = true;

        MonoSingleton<GameInfoManager>.instance._IsMasterDataDownLoad = false;
        MonoSingleton<GameInfoManager>.instance._GameMode = GameMode.MULTIPLAY;
        MonoSingleton<GameInfoManager>.instance._mCurStage = 1;
        
        StartCoroutine("StartGameVS");
    }
    private IEnumerator StartGameVS()
    {
        slider.fillAmount = 0;
        _text.text = string.Format("0%");

        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("NewInGame");
        // With activation held back, Unity stops reporting progress at 0.9. That value is shown as
        // 100%, and after one second activation is allowed so the scene can finish loading.
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            float progress = async.progress;

            slider.fillAmount = progress;
            // For example, a progress of 0.45 shows 45%.
            int tempPersent = (int)(progress * 100);
            _text.text = string.Format("{0}%", tempPersent.ToString());

            if (progress == 0.9f)
            {
                slider.fillAmount = 1f;
                _text.text = "100%";
                yield return _wait;
                async.allowSceneActivation = true;
            }

            yield return true;
        }
        yield return _wait;
    }
    public void EnemyUserDataReceived(string id, int total, int wincnt, int winstreak, int losestreak,
        int boosterlv, int slowlv, int lucklv, int magnetlv, int bumperlv, int timelv, int Mindex)
    {
        // Stores the opponent's record for ReadyToStartVS and records the opponent's map index. It
        // then dresses the enemy car from the six part levels, passed to
        // MultiLobbyEnemyCar.SetCostomParts in the same order, and starts the reveal.
        _EnemyID = id;
        _Enemytotal = total;
        _Enemywincnt = wincnt;
        _Enemywinstreak = winstreak;
        _Enemylosestreak = losestreak;
        _IsEnemyInfoSend = true;
        MonoSingleton<GameInfoManager>.instance._MultiMapIndex = Mindex;
        _MLEC.SetCostomParts(boosterlv, slowlv, lucklv, magnetlv, bumperlv, timelv);
        StartCoroutine("ReadyToStartVS");
    }
    public void SetLoadingTipText()
    {
        // Random.Range with int bounds excludes the maximum, so a text key from 660 to 678 is
        // picked.
        int temp_Num = UnityEngine.Random.Range(660, 679);

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_LoadingTipTxt, temp_Num);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_MultiTipTxt, 725);
    }
    private void RefreshPage()
    {
        Init();
    }

    public void SetMultiInit()
    {
        // _LobbyCamera stays null until Init has run, so nothing is cancelled before that.
        if (_LobbyCamera != null)
        {
            _LobbyCamera.CancelSeach();
            ResetEnemyPlayerInfo();
        }
    }
    public void OnBackPage()
    {
        // Leaves the Photon room only when online, then cancels the search and returns to the main
        // title page.
        if (MonoSingleton<GameInfoManager>.instance._IsOnline)
        {
            PhotonProtocol.instance.LeaveRoom();
        }
        GetComponent<LobbyCamera>().CancelSeach();
        MonoSingleton<MainMenu>.instance.ChangeMainTitlePage();        
    }
}
