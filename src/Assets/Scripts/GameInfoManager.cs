/*
 * A scene-persistent singleton that holds game-wide session state: settings flags, the current
 * stage result record, a queue of fever gears, cloud save/load status and a name-to-score rank
 * table kept in PlayerPrefs. For a cloud load, LoadGame resets _GNS and asks GPGSManager to load,
 * then a coroutine polls _GNS each frame. Once _GNS is no longer NONE, the coroutine applies or
 * ignores the result and clears _GNS again. Fever gears are queued one by one and collected later
 * by a coroutine that CalculateFeverScore starts. The rank methods that index _rankData directly
 * need GetRankData or SetRankData to have run first, because the field starts out null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameInfoManager : MonoSingleton<GameInfoManager>
{
    public PAGE                              _CurMenuState;                     //현재 메뉴 상태
    public int                               _NetworkCheckCnt;                  //네트워크 머문 시간 체크
    public bool                              _PauseExitGame;                    //외부
    public bool                              _IsIPhoneX;                        //아이폰X 체크

    public GameObject                        _LoadPopup;                        //gpgs Loading img

    //서버 관련
    public bool                              _IsFirstDataLoad;
    public bool                              _IsGoogleDataSave;
    public bool                              _IsAppleDataSave;
    public bool                              _IsGoogleDataLoad;
    public bool                              _IsAppleDataLoad;
    public bool                              _IsOnline = true;
    public int                               _mCurStage = -1;
    public byte[]                            _mLoadedData;
    /// <summary>
    /// Status handshake with the cloud layer. NONE means no result is pending, and each polling
    /// coroutine sets it back to NONE after reading one result.
    /// </summary>
    public GoogleNetworkState                _GNS;

    //게임관련
    public int                               _AccFeverScore;                    //피버 기어뽑기 누적해서 포인트 얻기
    public bool                              _IsActive;
    public bool                              _IsPause;
    public bool                              _IsAdsSound;                       //광고 소리 체크
    public bool                              _IsNoADs;                          //광고 제거
    public bool                              _IsPrologue;                       //스크롤 제거
    public bool                              _IsShowTutorial;                   //튜토리얼 1회만 보여줌
    public bool                              _IsFirstStart = true;              //처음 시작하는지 체크(Random map사용)
    public bool                              _IsMaster;                         //마스터 모드 유무
    public bool                              _IsMasterDataDownLoad;             //데이터 다운로드 체크
    public bool                              _IsOnBGM = true;
    public bool                              _IsOnEFM = true;
    public GameMode                          _GameMode;                         // 싱글 멀티 관리
    public int                               temp_Ranking = -1;                 // 멀티에서 랭킹 관리
    private const string                     _rankDataName = "RANK_DATA";
    public bool                              _IsTutorialShow;                   // 게임 튜토리얼
    public bool                              _IsBtnClick;                       // IngameUi 작용시
    public LANGUAGE                          _Language = LANGUAGE.SPA;          // 언어
    public int                               _MultiMapIndex = -1;               // 멀티 맵 선택 (내가 누른 맵)
    public int                               _MultiMapIndexMine = -1;           // 멀티 맵 선택 (상대의 맵이 대입됨)
    public bool                              _IsNoOilFray;                      // 피버타임시 기름 획득 여부
    public int                               _AccumulateKeys = -1;              // 키 획득량 (고스란히 us에 전달)
    /// <summary>
    /// Gears waiting to be collected at the end of fever. The same object may be queued more than
    /// once.
    /// </summary>
    public List<GameObject>                  _FeverItemObjs = new List<GameObject>();    //pever 자석 기어 xml ready
    /// <summary>
    /// Created once so that every yield in OnFeverItemRemove reuses the same 0.1 s wait.
    /// </summary>
    private WaitForSeconds                   temp_WFS = new WaitForSeconds(0.1f);

    public StageClearedUserInfo      _TempUserInfo = new StageClearedUserInfo(); // 게임 클리어내용 남기기
    public MultiUserInfo             _TempMultiUserInfo = new MultiUserInfo();   // 게임 멀티 클리어내용 남기기
    public SkillUserInfo             _TempSkillUserInfo = new SkillUserInfo();   // 스킬 개수 남기기 (게임시에만)
    public UserKeyInfo               _TempUserKeyInfo = new UserKeyInfo();       // 키
    public UserInfiInfo              _TempUserInfiInfo = new UserInfiInfo();     // 무한 개수 남기기 (게임시에만)
        
    void Start()
    {
        // Init calls this as well, so the object survives scene loads whichever of the two runs.
        DontDestroyOnLoad(this);
    }
    public override void Init()
    {
        DontDestroyOnLoad(this);
        // The local database is set up before the table data is loaded.
        MonoSingleton<LocalDatabase>.instance.InitData();
        MonoSingleton<TableDataLoder>.instance.DataLoadToAll();
        // Needs an object named DataLoding with a child Loadobj in the scene. GameObject.Find
        // returns null otherwise, and the chained .transform access then throws.
        _LoadPopup = GameObject.Find("DataLoding").transform.Find("Loadobj").gameObject;
    }
    #region ADs Seletor Check

    private int _MaxADsCnt = 4;
    /// <summary>
    /// Returns true once the stored ad count reaches _MaxADsCnt. For example, 3 gives false, while
    /// 4 or 5 gives true.
    /// </summary>
    public bool ShowADsCount()
    {
        if (MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount >= _MaxADsCnt) // 광고 4번 보고 나면 보여줌
            return true;
        return false;
    }
    #endregion
    #region Fever Item GetControll
    public void ReadyFeverItemRemove(GameObject obj)
    {
        _FeverItemObjs.Add(obj);
    }
    public void FeverItemRemover()
    {
        StartCoroutine(OnFeverItemRemove());
    }
    /// <summary>
    /// Works only in SINGLE mode. It converts the screen position to world space through
    /// ClickCamera, spawns the click effect there, and parents it under ClickPage at unit local
    /// scale.
    /// </summary>
    public void FeedBackUI(Vector3 pos, Camera camera)
    {
        if (_GameMode == GameMode.SINGLE)
        {
            GameObject obj = Resources.Load("prefabs/Effect/ClickUI") as GameObject;

            Camera clickCamera = GameObject.Find("ClickCamera").gameObject.GetComponent<Camera>();
            if (clickCamera != null)
            {
                pos = clickCamera.ScreenToWorldPoint(pos);
            }

            GameObject go = Instantiate(obj, pos, Quaternion.identity);
            Transform clickpage = GameObject.Find("ClickPage").gameObject.transform;
            if (clickpage != null)
            {
                go.transform.parent = clickpage;
                go.transform.localScale = Vector3.one;
            }
        }
    }
    //피버 폴에서 기어 받아오기
    IEnumerator OnFeverItemRemove()
    {
        // Count is read again on every pass, so gears queued while the coroutine is running are
        // also collected. Each collected gear waits 0.1 s, so five fever-flagged gears take about
        // 0.5 s.
        for (int i = 0; i < _FeverItemObjs.Count; i++)
        {
            if (!_FeverItemObjs[i].GetComponent<AI_Item>()._IsFeverVer)     // 이미 먹었거나 지나가 풀로 돌아간 기어
                continue;
            _FeverItemObjs[i].GetComponent<AI_Item>().TakeItem();
            yield return temp_WFS;
        }
        // The list is emptied and then replaced, and only after all of its items have been
        // visited.
        _FeverItemObjs.Clear();
        _FeverItemObjs = new List<GameObject>();
        // The flag is cleared 0.3 s after the last gear, not straight away.
        yield return new WaitForSeconds(0.3f);
        _IsNoOilFray = false;
    }

    public void CalculateFeverScore(Transform Trans)
    {
        MonoSingleton<GameManager>.instance.AddGearHud(Trans, _AccFeverScore.ToString());
        // The SCORE case assigns rather than adds. With _AccFeverScore at 120, _Score becomes 120
        // while CurGoalScore rises by 120.
        SetUserInfo(UserInfoType.SCORE, _AccFeverScore);
        MonoSingleton<GameManager>.instance.CurGoalScore += _AccFeverScore;
        // Set back to zero only after the HUD, the record and the goal have all used the value.
        _AccFeverScore = 0;
        FeverItemRemover();
    }
    #endregion
    #region SAVE USER_GAMEINFO_DATA

    public void SetUserInfo(UserInfoType type, int val)
    {
        // Set on every call, including for NONE.
        _TempUserInfo._IsSaved = true;

        switch (type)
        {
            case UserInfoType.NONE:
                break;
            case UserInfoType.STAGE:
                _TempUserInfo._Stage = val;
                break;
            case UserInfoType.SCORE:
                _TempUserInfo._Score = val;
                break;
            case UserInfoType.DESTORY:
                // The counter cases add to their totals. The STAGE and SCORE cases overwrite.
                _TempUserInfo._DestoryCnt += val;
                break;
            case UserInfoType.GET_ITEMCOUNT:
                _TempUserInfo._GetItemCnt += val;
                break;
            case UserInfoType.GET_OILITEMCOUNT:
                _TempUserInfo._GetOilCnt += val;
                break;
            case UserInfoType.CONSUME_OILCOUNT:
                _TempUserInfo._ConsumeOilCnt += val;
                break;
            case UserInfoType.COMBOCOUNT:
                _TempUserInfo._ComboCnt += val;
                break;
            case UserInfoType.MAXCOMBOCOUNT:
                // Keeps the highest value. With _MaxCombo at 7, passing 5 leaves 7 and passing 9
                // stores 9.
                if (_TempUserInfo._MaxCombo < val)  _TempUserInfo._MaxCombo = val;
                break;
            case UserInfoType.FEVERCOUNT:
                _TempUserInfo._FeverCnt += val;
                break;
            case UserInfoType.CRASHCOUNT:
                _TempUserInfo._CrashCnt += val;
                break;
        }
    }
    public void SetUserInfo(UserInfoType type, bool val)
    {
        _TempUserInfo._IsSaved = true;
        // The three flags are cleared before the switch, so only the flag named by type can end up
        // true. For example, ISOIL true after ISTIME true leaves _IsTime false. _IsClear is not
        // cleared here.
        _TempUserInfo._IsOil = false;
        _TempUserInfo._IsDestroy = false;
        _TempUserInfo._IsTime = false;
        switch (type)
        {
            case UserInfoType.NONE:
                break;
            case UserInfoType.ISTIME:
                _TempUserInfo._IsTime = val;
                break;
            case UserInfoType.ISOIL:
                _TempUserInfo._IsOil = val;
                break;
            case UserInfoType.ISDESTROY:
                _TempUserInfo._IsDestroy = val;
                break;
            case UserInfoType.ISCLEAR:
                _TempUserInfo._IsClear = val;
                break;
        }
    }
    /// <summary>
    /// Only PLAYTIME stores anything. Any other type just marks the record as saved.
    /// </summary>
    public void SetUserInfo(UserInfoType type, float val)
    {
        _TempUserInfo._IsSaved = true;
        switch (type)
        {
            case UserInfoType.NONE:
                break;
            case UserInfoType.PLAYTIME:
                _TempUserInfo._PlayTime = val;
                break;
        }
    }
    public void SetUserInfo_IsClear()
    {
        // Unlike the SetUserInfo overloads, this does not set _IsSaved.
        _TempUserInfo._IsClear = true;
    }


    #endregion
    #region SAVE_GPGS_CLOUD
    // Save Game Cloud

    public void SaveGame()
    {
        // The whole UserInfo is serialized to bytes, and those bytes are what GPGSManager uploads.
        byte[] _saveData = MonoSingleton<BinaryFomaManager>.instance.BinarySerialize(MonoSingleton<UserDataManager>.instance._UserInfo);
        MonoSingleton<GPGSManager>.instance.OnSaveToCloud(_saveData);
    }
    // Load Game Cloud
    public void LoadGame()
    {
        _GNS = GoogleNetworkState.NONE;     // 앞서 받은 저장 결과가 불러오기 결과로 읽히지 않게
        MonoSingleton<GPGSManager>.instance.OnLoadFromCloud();
        // Started after the load request so it can pick up the resulting state change.
        StartCoroutine(LoadGameData());
    }
    IEnumerator LoadGameData()
    {
        // The popup is shown while waiting and is hidden only by the cases below.
        _LoadPopup.SetActive(true);
        while (true)
        {
            // Yields first, so the earliest check happens on the frame after LoadGame.
            yield return null;
            if (_GNS != GoogleNetworkState.NONE)
            {
                switch (_GNS)
                {
                    // Marks the first load as done without replacing the user info.
                    case GoogleNetworkState.LOAD_INITSUCCESS:
                        _LoadPopup.SetActive(false);
                        _IsFirstDataLoad = true;
                        break;
                    case GoogleNetworkState.LOAD_SUCCESS:
                        // With a null buffer the user info is left unchanged, the popup stays
                        // shown, and the loop still ends below.
                        if (_mLoadedData != null)
                        {
                            MonoSingleton<UserDataManager>.instance._UserInfo = MonoSingleton<BinaryFomaManager>.instance.Deserialize<UserInfo>(_mLoadedData);
                            _IsFirstDataLoad = true;
                            _LoadPopup.SetActive(false);
                        }
                        break;
                    // Both errors hide the popup and leave _IsFirstDataLoad unchanged.
                    case GoogleNetworkState.LOAD_ERROR_NOFILE:
                    case GoogleNetworkState.LOAD_ERROR_LOADFAIL:
                        _LoadPopup.SetActive(false);
                        break;
                }
                // Any other state, such as a save result, also ends the wait, but it leaves the
                // popup as it is.
                MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.NONE;
                break;
            }
        }
    }
    // Save Game Cloud
    IEnumerator SaveGameData()
    {
        // Checks _GNS every 0.5 s. Every save state only clears _GNS.
        while (true)
        {
            if (_GNS !=GoogleNetworkState.NONE)
            {
                switch (_GNS)
                {
                    case GoogleNetworkState.SAVE_SUCCESS:
                        break;
                    case GoogleNetworkState.SAVE_ERROR_NOFILE:
                        break;
                    case GoogleNetworkState.SAVE_ERROR_SAVEFAIL:
                        break;
                }
                MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.NONE;
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    // Delete Game Cloud
    public void DeleteSavedGameData()
    {
        MonoSingleton<GPGSManager>.instance.DeleteGameData();
    }
    #endregion
    #region RankData Manager

    /// <summary>
    /// Null until GetRankData or SetRankData assigns it.
    /// </summary>
    public Dictionary<string, float> _rankData { get; private set; }

    public Dictionary<string, float> GetRankData()
    {
        if (PlayerPrefs.HasKey(_rankDataName))
        {
            // The stored string is turned back into an object by ConvertData and cast back to the
            // dictionary type.
            _rankData = (Dictionary<string, float>)ConvertData.LoadData(PlayerPrefs.GetString(_rankDataName));
        }
        else
        {
            _rankData = new Dictionary<string, float>();
        }

        return _rankData;
    }
    /// <summary>
    /// Needs _rankData to be non-null. The empty table is written once here and again by
    /// SetRankData.
    /// </summary>
    public void AllDataReset()
    {
        _rankData.Clear();
        string temp = ConvertData.SaveData(_rankData);
        PlayerPrefs.SetString(_rankDataName, temp);
        SetRankData();
    }
    public void SetRankData()
    {
        // Creates an empty table when none is loaded yet, so the save below always has an object
        // to serialize.
        if (_rankData == null)
        {
            _rankData = new Dictionary<string, float>();
        }
        string temp = ConvertData.SaveData(_rankData);
        PlayerPrefs.SetString(_rankDataName, temp);
    }
    public bool OverlappingCheck(string name)
    {
        // Reloads _rankData from PlayerPrefs as a side effect, replacing the table held in memory.
        return GetRankData().ContainsKey(name);
    }

    public void DelRankData(string key)
    {
        // A missing key leaves the table unchanged, but it is still rewritten to PlayerPrefs.
        _rankData.Remove(key);
        string temp = ConvertData.SaveData(_rankData);
        PlayerPrefs.SetString(_rankDataName, temp);
    }
    
    public bool RecordRank(string name, float score)
    {
        // Names are unique. Recording "A" at 12.5 and then "A" at 9 returns false the second time,
        // and 12.5 is kept.
        if (_rankData.ContainsKey(name))
        {
            return false;
        }
        _rankData.Add(name, score);
        SetRankData();
        
        return true;
    }
    public void ResetRankData()
    {
        if (PlayerPrefs.HasKey(_rankDataName))
        {
            // Only the stored key is removed, and _rankData in memory is kept. A later GetRankData
            // returns an empty table.
            PlayerPrefs.DeleteKey(_rankDataName);
        }
    }
    #endregion
}
