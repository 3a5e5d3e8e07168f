/*
 * Runs one race in the in-game scene. Start reads the current stage row, the player's skill levels
 * and the spawn weight tables from the data singletons. Each frame, Update then advances time,
 * fuel, skill gauges and the HUD until a clear or fail condition starts the matching coroutine.
 * Map blocks come from MapPoolManager's pools and are laid end to end along z, and each block is
 * dressed with items, obstacles and cars chosen by weighted pick. The clear and fail coroutines
 * fold the run into the saved UserInfo, hand out keys and then show the result popup. In VS mode,
 * PhotonProtocol delivers the opponent's start signal, map order, position and game-over through
 * the UpdataReceived family.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

// 인게임 진행 : 스테이지 데이터로 시간, 오일, 목표 점수를 잡고 끝(클리어 / 실패)까지 돌린다
public class GameManager : MonoSingleton<GameManager>
{
    public Camera                   _MainCamera;
    public Camera                   _UiCamera;
    public Transform                _PlayerTrans;
    public AI_Player                _PlayerAI;
    public SwipeMotions             _SwipeMotions;
    public AI_MultiCar              _MultiCar;                  // VS 상대 차

    public PlayerInfoUI             _PlayerInfoUI;
    public PlayerSkillUI            _PlayerSkillUI;
    public UILabel                  _TimeLabel;                 // TweenScale 이 붙어 있다
    public UILabel                  _ScoreLabel;
    public GameObject               _PopupObject;               // 일시정지 팝업 (PopupUI)
    public ClearPopup               _ClearPopup;
    public FailPopup                _FailPopup;
    public InfinityPopup            _InfinityPopup;
    public GameObject               _ClearEffect;
    public GameObject               _ToastPopup;
    public UILabel                  _ToastTxt_1;
    public UILabel                  _ToastTxt_2;
    public NextStageLoadMGR         _NextStageLoad;

    public Transform                _LastMap;                   // 마지막에 이어 놓은 맵 블록
    /// <summary>
    /// Z distance between consecutive blocks. CreateMap places each new block this far beyond
    /// _LastMap.
    /// </summary>
    public float                    _MapLength = 40f;
    public int                      _MapCount = 3;              // 앞에 깔아 둘 맵 블록 수
    /// <summary>
    /// Counts the blocks laid so far. Update keeps calling CreateMap until this reaches _MapCount.
    /// </summary>
    public int                      _ExistentMapCnt;

    // 게임 상태
    public bool                     _IsGamePlaying;
    public bool                     _IsGameStop;                // 결과 팝업이 뜨면
    public bool                     _IsGameOver;
    public bool                     _IsClearDirection;
    public bool                     _IsMultiStart;
    public bool                     _IsOtherPlayerOut;

    // 스테이지
    public int                      _StageNum;
    /// <summary>
    /// Seconds left. It counts down only in time stages and VS, and ContinueGame resets it from the
    /// stage row.
    /// </summary>
    public float                    StageTime;
    /// <summary>
    /// Drains one unit per second of live play in oil stages while fever has not suspended it.
    /// </summary>
    public float                    CurFuel;
    public float                    _MaxFuel;
    /// <summary>
    /// Written from outside through CurGoalScore. A STAGE run clears once this reaches
    /// _MaxGoalScore.
    /// </summary>
    public int                      _CurGoalScore;
    public int                      _MaxGoalScore;
    public int                      _KeyMoney;
    public float                    infinitytemp;               // 달린 거리 (무한, VS)

    // 점수, 콤보, 피버
    public int                      _ComboCnt = 1;
    public int                      _maxcombocnt;
    public int                      FeverCombo;
    public int                      _passitemcnt;
    public bool                     _IsFever;
    public bool                     _IsFeverSkill;              // 피버가 끝나고 피버 점수를 다 받을 때까지
    /// <summary>
    /// How long OnFever waits before fever ends and its score is counted.
    /// </summary>
    public float                    _FeverTime = 5f;

    // 스킬
    public bool                     _IsInvincibility;           // 부스터
    public bool                     IsSlowly;                   // 슬로우
    public float                    _CurInvincibility;          // 부스터 게이지
    public float                    _CurBreakVal;               // 슬로우 게이지
    /// <summary>
    /// Cap for both skill gauges. Each gauge refills one unit per second while its skill is off, so
    /// an empty gauge fills in 10 seconds at the default.
    /// </summary>
    public float                    _MaxSkillGauge = 10f;
    public float                    _BoosterTime;               // 부스터 지속 시간(초)
    public float                    _SlowSpeed;                 // 슬로우 중 속도 배율
    public float                    _ReduceTime;                // 시간 정복자 : VS 충돌 때 잃는 시간
    public int                      _AvoidProbability;          // 견고한 범퍼 : 피할 확률
    public int                      _AdditionScore;             // 도로위의 행운아 : 추가 점수
    public bool                     _Magnet;                    // 자석
    public float                    _MagnetDistance;

    private GameMode                _GameMode;
    private bool                    _IsTimeStage;
    private bool                    _IsOilStage;
    private float                   _PlayTime;
    private float                   _ConsumeFuel;
    private float                   temp_deltaTime;
    private float                   temp_sendTime;
    private float                   temp_boosterTime;           // 부스터가 남은 시간
    private byte[]                  _MapBlocks = new byte[100]; // 맵 블록 순서 (VS 는 방장 것)
    /// <summary>
    /// Read position in _MapBlocks. It wraps by modulo, so blocks after the hundredth reuse the
    /// order from the start.
    /// </summary>
    private int                     _MapBlockIdx;
    private bool                    _IsMapBlockRecv;            // VS : 방장의 맵 블록 순서를 받았다
    private List<string>            _SpawnNames = new List<string>();   // 맵 블록 위에 놓을 것들 (풀 이름)
    private List<int>               _SpawnWeights = new List<int>();
    private List<int>               _PassiveWeights;                    // 차 성향 (AI_Enemy.PassiveType 순서)
    /// <summary>
    /// One cached wait shared by every ReturnEffect coroutine.
    /// </summary>
    private WaitForSeconds          _wait_effect = new WaitForSeconds(2.0f);

    /// <summary>
    /// These names are passed to MapPoolManager.Instantiate as pool keys.
    /// </summary>
    private const string            _GearHud = "HudObject";
    private const string            _ComboHud = "ComboHud";
    private const string            _ItemEff = "eff_getitem";
    private const string            _CrushEff = "eff_crush";
    private const string            _ExplosionEff = "eff_explosion";

    public bool IsPlayerDie { get { return _PlayerAI._IsDie; } }

    public float PlayerCurspeed { get { return _PlayerAI.currentSpeed; } }

    public int CurGoalScore
    {
        get { return _CurGoalScore; }
        set { _CurGoalScore = value; }
    }

    void Start()
    {
        // 게임 씬 밖에서 instance 로 만들어진 것 (메뉴에서 받은 상대 소식) 은 아무것도 하지 않고 지운다
        if (_PlayerAI == null)
        {
            // DestroyImmediate removes the object at once rather than at the end of the frame. The
            // return skips every field read below, none of which is wired on this object.
            DestroyImmediate(gameObject);
            return;
        }

        GameInfoManager temp_info = MonoSingleton<GameInfoManager>.instance;
        GameDataManager temp_data = MonoSingleton<GameDataManager>.instance;
        UserInfo temp_user = MonoSingleton<UserDataManager>.instance._UserInfo;

        _GameMode = temp_info._GameMode;
        _StageNum = temp_info._mCurStage;
        // Stage numbers start at 1 but _Stagedata is keyed from 0, so stage 3 reads key 2.
        StageData temp_stage = temp_data._Stagedata[_StageNum - 1];
        StageTime = temp_stage._playtime;
        _MaxFuel = temp_stage._oilamount;
        CurFuel = _MaxFuel;
        _MaxGoalScore = temp_stage._goalscore;
        _KeyMoney = temp_stage._KeyMoney;
        // The stage row sets the player's top speed.
        _PlayerAI.maxspeeed = temp_stage._carspeed;

        // S = 점수, O = 오일, T = 시간. 무한 모드는 터질 때까지, VS 는 시간으로만
        StageType temp_type = StageType.NONE;
        // Only STAGE takes a type from the row; the other modes stay NONE. The results by type:
        // S_O_T gives a time and oil stage, S_T time only, S_O oil only. MULTIPLAY is forced to be
        // a time stage, and INFINITY is neither, so it ends only by a crash.
        if (_GameMode == GameMode.STAGE)
            temp_type = (StageType)temp_stage._stagetype;
        _IsTimeStage = _GameMode == GameMode.MULTIPLAY || temp_type == StageType.S_O_T || temp_type == StageType.S_T;
        _IsOilStage = temp_type == StageType.S_O || temp_type == StageType.S_O_T;
        _PlayerInfoUI.SetUI(temp_type);
        _PlayerSkillUI.SetUI(temp_type);

        // 부스터는 레벨의 값(초)만큼 가고, 슬로우는 레벨의 값이 속도 배율
        _BoosterTime = temp_data._BoosterSkillData[temp_user._BoosterLevel]._fvalue;
        // Each skill level is used directly as an index into its skill table.
        _SlowSpeed = temp_data._SlowSkillData[temp_user._SlowLevel]._fvalue;
        // 잠긴 스킬은 쓰지 못한다
        _ReduceTime = temp_data._TimeSkillData[temp_user._TimeLevel]._fvalue;
        // When _IsBumper or _IsLucky is set, the matching value keeps its default of 0.
        if (!temp_user._IsBumper)
            _AvoidProbability = temp_data._BumperSkillData[temp_user._BumperLevel]._ivalue;
        if (!temp_user._IsLucky)
            _AdditionScore = temp_data._LuckySkillData[temp_user._LuckyLevel]._ivalue;
        // The magnet is on exactly when _IsMagnet is false.
        _Magnet = !temp_user._IsMagnet;
        _MagnetDistance = temp_data._MagnetSkillData[temp_user._MagnetLevel]._fvalue;
        _SwipeMotions.Init();

        // 맵 블록 위에 놓을 것 : 아이템(스테이지만), 장애물(VS 는 없다), 차. 가중치는 스테이지가 가리키는 테이블에서
        MapPoolManager temp_pool = MonoSingleton<MapPoolManager>.instance;
        // Items, obstacles and cars go into one weighted list, so a single pick competes across
        // all three. Each weight list must line up index by index with its pool list.
        if (_GameMode == GameMode.STAGE)
            AddSpawn(temp_pool._ItemList, temp_data._ItempropData[temp_stage._itemprob]._weightList);
        if (_GameMode != GameMode.MULTIPLAY)
            AddSpawn(temp_pool._ObstacleList, temp_data._ObstacleData[temp_stage._obstacleindex]._weightList);
        AddSpawn(temp_pool._CarGeneralList, temp_data._Cartypedata[temp_stage._cartypeindex]._probabilityList);
        // Car temperament weights are kept apart and drawn separately for each spawned enemy.
        _PassiveWeights = temp_data._CarPassivedata[temp_stage._carpassive]._probabilityList;

        temp_info.SetUserInfo(UserInfoType.STAGE, _StageNum);

        // Each byte later selects a block by modulo of the pool size. In VS, guests replace this
        // array with the host's.
        for (int i = 0; i < _MapBlocks.Length; i++)
            _MapBlocks[i] = (byte)Random.Range(0, 256);

        if (_GameMode == GameMode.MULTIPLAY)
        {
            // Only the master sends its block order. Every client then reports that it is ready to
            // start.
            if (PhotonNetwork.isMasterClient)
                PhotonProtocol.instance.SendMapBlockInfoForMaster(_MapBlocks);
            PhotonProtocol.instance.SendStartGameDataForEach(1);
            // If nobody else is in the room, Update treats it as a win even before the start
            // message.
            _IsOtherPlayerOut = PhotonNetwork.otherPlayers.Length == 0;   // 메뉴에서 이미 나갔으면
        }
    }

    void Update()
    {
        // VS 에서 방장이 아니면 방장의 맵 블록 순서가 온 뒤에 깐다
        while (_ExistentMapCnt < _MapCount && MonoSingleton<MapPoolManager>.instance._MapList.Length > 0
               && (_GameMode != GameMode.MULTIPLAY || PhotonNetwork.isMasterClient || _IsMapBlockRecv))
            CreateMap();

        // 시작 메시지 전에 상대가 나가도 이긴다
        if (_IsOtherPlayerOut && !_IsMultiStart && !_IsClearDirection)
            StartCoroutine(OnGameClear());

        // Time, fuel, gauges and the HUD freeze before StartStage, while paused, and once a result
        // coroutine has set its flag.
        if (!_IsGamePlaying || _IsGameStop || _IsGameOver || _IsClearDirection)
            return;

        temp_deltaTime = Time.deltaTime;
        _PlayTime += temp_deltaTime;
        // Distance is integrated from speed each frame. INFINITY keys and the VS gap both use it.
        infinitytemp += PlayerCurspeed * temp_deltaTime;

        if (_IsTimeStage)
            StageTime -= temp_deltaTime;

        // 피버 중에는 오일이 줄지 않는다
        if (_IsOilStage && !MonoSingleton<GameInfoManager>.instance._IsNoOilFray)
        {
            // One unit per second: a stage with 30 oil lasts 30 seconds without pickups.
            CurFuel -= temp_deltaTime;
            _ConsumeFuel += temp_deltaTime;
        }

        // 스킬 게이지 : 쓰는 동안 줄고, 아니면 찬다. 부스터는 _BoosterTime 동안 게이지를 다 쓴다
        if (_IsInvincibility)
        {
            // Drain is proportional to the booster time left, so the gauge approaches zero as the
            // time runs out. For example, gauge 10, booster 5 s and dt 0.1 s remove 0.2, leaving
            // 9.8 with 4.9 s to go.
            _CurInvincibility -= _CurInvincibility * temp_deltaTime / temp_boosterTime;
            temp_boosterTime -= temp_deltaTime;
            if (temp_boosterTime <= 0f)
            {
                // Forced to exactly zero, because the proportional drain never lands on zero by
                // itself.
                _CurInvincibility = 0f;
                _IsInvincibility = false;
            }
        }
        else
        {
            // Re-armed on every frame the booster is off, so each activation gets the full
            // _BoosterTime.
            temp_boosterTime = _BoosterTime;
            _CurInvincibility = Mathf.Min(_CurInvincibility + temp_deltaTime, _MaxSkillGauge);
        }

        if (IsSlowly)
        {
            // Slow drains one unit per second, so a full 10-unit gauge lasts 10 seconds.
            _CurBreakVal -= temp_deltaTime;
            if (_CurBreakVal <= 0f)
            {
                _CurBreakVal = 0f;
                IsSlowly = false;
            }
        }
        else
            _CurBreakVal = Mathf.Min(_CurBreakVal + temp_deltaTime, _MaxSkillGauge);

        // Fuel is shown truncated to a whole number.
        _PlayerInfoUI.SetfuelUI((int)CurFuel, _MaxFuel);
        _PlayerInfoUI.SetSpeedUI(PlayerCurspeed, _PlayerAI.maxspeeed);
        _PlayerSkillUI.SetInvincibilityUI(_CurInvincibility, _MaxSkillGauge);
        _PlayerSkillUI.SetSlowUI(_CurBreakVal, _MaxSkillGauge);
        _TimeLabel.text = string.Format("{0}", (int)StageTime);
        _ScoreLabel.text = string.Format("{0} / {1}", _CurGoalScore, _MaxGoalScore);

        // VS : 내 위치와 시간을 상대에게
        if (_GameMode == GameMode.MULTIPLAY)
        {
            temp_sendTime += temp_deltaTime;
            // Position, distance and remaining time go out about three times a second rather than
            // every frame.
            if (temp_sendTime >= 0.33f)
            {
                temp_sendTime = 0f;
                PhotonProtocol.instance.SendMyUpdateForEach(_PlayerTrans.position.x, infinitytemp);
                PhotonProtocol.instance.SendCurTimeDataForEach(StageTime);
            }
        }

        // Results are checked in this priority: goal reached, opponent gone, crash, time out, fuel
        // out. Each coroutine sets _IsClearDirection or _IsGameOver before its first yield, so the
        // early return above stops a second result from starting.
        if (_GameMode == GameMode.STAGE && _CurGoalScore >= _MaxGoalScore)
            StartCoroutine(OnGameClear());
        else if (_IsOtherPlayerOut)
            StartCoroutine(OnGameClear());
        else if (IsPlayerDie)
            StartCoroutine(OnGameFail(UserInfoType.ISDESTROY));
        else if (_IsTimeStage && StageTime <= 0f)
            StartCoroutine(OnGameFail(UserInfoType.ISTIME));
        else if (_IsOilStage && CurFuel <= 0f)
            StartCoroutine(OnGameFail(UserInfoType.ISOIL));
    }

    // 풀에서 맵 블록을 꺼내 마지막 블록 뒤에 잇는다
    private void CreateMap()
    {
        GameObject[] temp_list = MonoSingleton<MapPoolManager>.instance._MapList;
        // The index wraps twice. The read position wraps over the 100-entry order, and the stored
        // byte wraps over the pool size: byte 203 with 4 blocks picks block 3.
        GameObject obj = MonoSingleton<MapPoolManager>.instance.Instantiate(temp_list[_MapBlocks[_MapBlockIdx++ % _MapBlocks.Length] % temp_list.Length].name);

        Vector3 temp_v3 = Vector3.zero;
        // The first block sits at z 0 and later ones go one length further on. At the default
        // length that gives 0, 40, 80.
        if (_LastMap != null)
            temp_v3.z = _LastMap.position.z + _MapLength;
        obj.transform.position = temp_v3;

        _LastMap = obj.transform;
        _ExistentMapCnt++;
        CreateObject(obj.transform);
    }

    /// <summary>
    /// Keeps _SpawnNames and _SpawnWeights index-aligned. The weights list needs at least as many
    /// entries as the pool list.
    /// </summary>
    private void AddSpawn(GameObject[] list, List<int> weights)
    {
        for (int i = 0; i < list.Length; i++)
        {
            _SpawnNames.Add(list[i].name);
            _SpawnWeights.Add(weights[i]);
        }
    }

    // 오브젝트 자리(_ObjPosList) 하나를 맵 블록에 대고, 자리마다 가중치대로 하나를 풀에서 꺼내 놓는다.
    // 장애물은 스스로 움직이지 않으니 맵 블록에 붙인다 (풀로 돌아갈 때 떨어진다)
    private void CreateObject(Transform map)
    {
        MapPoolManager temp_pool = MonoSingleton<MapPoolManager>.instance;
        // The chosen layout only supplies spot positions. It goes back to the pool once its
        // children have been used.
        GameObject temp_objpos = temp_pool.Instantiate(temp_pool._ObjPosList[Random.Range(0, temp_pool._ObjPosList.Length)].name);
        temp_objpos.transform.position = map.position;

        // Each child transform of the layout is one spawn spot.
        foreach (Transform temp_spot in temp_objpos.transform)
        {
            GameObject obj = temp_pool.Instantiate(_SpawnNames[Pick(_SpawnWeights)]);
            obj.transform.position = temp_spot.position;

            // Items need no extra setup. An enemy's drawn index is cast straight to
            // AI_Enemy.PassiveType.
            if (obj.CompareTag("Obstacle"))
                obj.transform.parent = map;
            else if (obj.CompareTag("Enemy"))
                obj.GetComponent<AI_Enemy>().SetPassive((AI_Enemy.PassiveType)Pick(_PassiveWeights));
        }
        temp_pool.Remove(temp_objpos, temp_objpos.name);
    }

    // 가중치대로 하나 고르기
    private int Pick(List<int> weights)
    {
        // Works by cumulative subtraction. With weights 5, 3, 2 the total is 10; a roll of 6
        // passes index 0 (6 - 5 = 1) and stops at index 1 (1 - 3 < 0).
        int temp_total = 0;
        for (int i = 0; i < weights.Count; i++)
            temp_total += weights[i];

        int temp_rand = Random.Range(0, temp_total);
        for (int i = 0; i < weights.Count; i++)
        {
            temp_rand -= weights[i];
            if (temp_rand < 0)
                return i;
        }
        // Reached when all weights are zero or none are given. The roll is then 0 and never drops
        // below zero, so index 0 is returned.
        return 0;
    }

    #region 시작, 일시정지, 다시하기

    public void StartStage()
    {
        _IsGamePlaying = true;
        MonoSingleton<GameInfoManager>.instance._IsPause = false;   // 다음 스테이지 버튼이 걸어 둔 일시정지를 푼다
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME;
        _PlayerAI.ChangeState(AI_Base.AISTATE.DRIVING);

        // In VS, the opponent car starts from its placed local position.
        if (_GameMode == GameMode.MULTIPLAY)
            _MultiCar.Init(_MultiCar.transform.localPosition);
    }

    public void OnPause()
    {
        // Clearing _IsGamePlaying is what freezes Update's timers. Time.timeScale is not changed
        // here.
        _IsGamePlaying = false;
        MonoSingleton<GameInfoManager>.instance._IsPause = true;
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME_POPUP;
        ShowPopup(_PopupObject.GetComponent<PopupUI>());
    }

    public void Resume()
    {
        _IsGamePlaying = true;
        MonoSingleton<GameInfoManager>.instance._IsPause = false;
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME;
    }

    // 실패한 자리에서 시간과 오일을 채워 다시 달린다
    public void ContinueGame()
    {
        // Clears both result flags so Update runs again. Time is reloaded from the stage row and
        // fuel refilled, while score, distance and gauges carry over.
        _IsGameOver = false;
        _IsGameStop = false;
        StageTime = MonoSingleton<GameDataManager>.instance._Stagedata[_StageNum - 1]._playtime;
        CurFuel = _MaxFuel;
        _PlayerAI.ChangeState(AI_Base.AISTATE.DRIVING);
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME;
    }

    public void ReplayGame()
    {
        // The pending run record is cleared so the reloaded scene starts without it.
        Time.timeScale = 1.0f;
        MonoSingleton<GameInfoManager>.instance._TempUserInfo = default(StageClearedUserInfo);
        SceneManager.LoadScene("NewInGame");
    }

    // 광고 제거가 아니면 4판마다 광고를 보고 다시 한다 (볼 광고가 없으면 바로 다시)
    public void ShowAdsReplayGame()
    {
        // ShowADsCount decides whether enough replays have passed. The counter resets when an ad
        // is shown, grows by one otherwise, and is saved either way.
        if (!MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs && MonoSingleton<NetworkManager>.instance.CheckNetwork()
            && MonoSingleton<GameInfoManager>.instance.ShowADsCount() && Advertisement.IsReady("rewardedVideo"))
        {
            MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount = 0;
            MonoSingleton<LocalDatabase>.instance.SetUserData();
            MonoSingleton<ADsManager>.instance.ShowPlayCountAds(ADsManager.ADsTYPE.REPLAYGAME);
        }
        else
        {
            MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount++;
            MonoSingleton<LocalDatabase>.instance.SetUserData();
            ReplayGame();
        }
    }

    // 다음 스테이지 : 스테이지 번호가 넘어가는 걸 보여 주고 불러온다. 마지막 스테이지 다음은 메뉴로
    public void StartLoading(int curstage, int nextstage)
    {
        // A missing key means there is no next stage, and the clear popup's stage button takes
        // over.
        if (!MonoSingleton<GameDataManager>.instance._Stagedata.ContainsKey(nextstage - 1))
        {
            _ClearPopup.OnStageBtn();
            return;
        }
        MonoSingleton<GameInfoManager>.instance._mCurStage = nextstage;
        MonoSingleton<GameInfoManager>.instance._TempUserInfo = default(StageClearedUserInfo);

        _NextStageLoad.gameObject.SetActive(true);
        _NextStageLoad.StartLoading(curstage, nextstage);
        StartCoroutine(LoadNextStage());
    }

    IEnumerator LoadNextStage()
    {
        // The scene loads after a fixed 7 seconds, whatever _NextStageLoad is showing.
        yield return new WaitForSeconds(7.0f);
        SceneManager.LoadScene("NewInGame");
    }

    public void ShowToastPopup()
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 723);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 723);

        // Turning the toast off and on again gives its components a fresh enable, even while it is
        // still showing.
        _ToastPopup.SetActive(false);
        _ToastPopup.SetActive(true);
    }

    private void ShowPopup(PopupUI popup)
    {
        popup.gameObject.SetActive(true);
        popup._BackGround.SetActive(true);
        popup.OnPopupAnimation();
    }

    #endregion

    #region 클리어, 실패

    IEnumerator OnGameClear()
    {
        // The result is recorded at once; the popup follows a second later.
        _IsClearDirection = true;

        MonoSingleton<GameInfoManager>.instance.SetUserInfo_IsClear();
        SaveRecord(true);
        // Must come after SaveRecord, which zeroes _AccumulateKeys.
        GiveKeys(_KeyMoney);

        yield return new WaitForSeconds(1.0f);

        Time.timeScale = 1.0f;
        // Set only after the delay. During that second, Update already returns because
        // _IsClearDirection is set.
        _IsGameStop = true;
        _ClearEffect.SetActive(true);
        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_CLEAR_FIRWORK);

        _ClearPopup.SetClearPopupInfo(_StageNum);
        _ClearPopup.SkillUnLockToStage(_StageNum);
        _ClearPopup._AddKey = _KeyMoney;
        ShowPopup(_ClearPopup._parentPopupUI);
        _ClearPopup.gameObject.SetActive(true);
    }

    IEnumerator OnGameFail(UserInfoType cause)
    {
        // Set before the first yield, so Update starts no other result coroutine.
        _IsGameOver = true;

        MonoSingleton<GameInfoManager>.instance.SetUserInfo(cause, true);
        if (cause == UserInfoType.ISDESTROY)
        {
            MonoSingleton<GameInfoManager>.instance.SetUserInfo(UserInfoType.DESTORY, 1);
            StartEffectPlay(_ExplosionEff, _PlayerTrans.position);
        }

        if (_GameMode == GameMode.MULTIPLAY)
            PhotonProtocol.instance.SendGameOverForEach(0);

        // 무한 모드는 100 마일마다 키 하나
        int temp_keys = 0;
        // One key per 100 distance units, truncated: 257.4 gives 2 keys.
        if (_GameMode == GameMode.INFINITY)
            temp_keys = (int)(infinitytemp * 0.01f);

        SaveRecord(false);
        // Follows SaveRecord for the same reason as on clear: SaveRecord resets the accumulated
        // keys.
        if (temp_keys > 0)
            GiveKeys(temp_keys);

        yield return new WaitForSeconds(1.5f);

        _IsGameStop = true;

        if (_GameMode == GameMode.INFINITY)
        {
            _InfinityPopup.SetMileTxt_PosSetting(string.Format("{0:n1}", infinitytemp), infinitytemp);
            _InfinityPopup._KeyValue = temp_keys;
            _InfinityPopup._AddKey = temp_keys;
            ShowPopup(_InfinityPopup._parentPopupUI);
            _InfinityPopup.gameObject.SetActive(true);
        }
        else
        {
            _FailPopup.SetFailPopupInfo(_StageNum);
            ShowPopup(_FailPopup._parentPopupUI);
            _FailPopup.gameObject.SetActive(true);
        }
    }

    // 이번 판 기록을 유저 정보에 더하고 저장한다
    private void SaveRecord(bool isclear)
    {
        GameInfoManager temp_info = MonoSingleton<GameInfoManager>.instance;
        UserInfo temp_user = MonoSingleton<UserDataManager>.instance._UserInfo;

        // Run totals go to GameInfoManager first, then the collected run record is folded into the
        // saved UserInfo.
        temp_info.SetUserInfo(UserInfoType.STAGE, _StageNum);
        temp_info.SetUserInfo(UserInfoType.PLAYTIME, _PlayTime);
        temp_info.SetUserInfo(UserInfoType.CONSUME_OILCOUNT, (int)_ConsumeFuel);
        temp_info.SetUserInfo(UserInfoType.MAXCOMBOCOUNT, _maxcombocnt);
        temp_info._AccumulateKeys = 0;                           // 키를 못 받은 판은 0
        _PlayTime = 0f;                                          // 이어하기 뒤의 결과는 그 뒤 구간만 남긴다
        _ConsumeFuel = 0f;
        StageClearedUserInfo temp_rec = temp_info._TempUserInfo;

        temp_user._DestroyCnt += temp_rec._DestoryCnt;
        temp_user._GetItemCnt += temp_rec._GetItemCnt;
        temp_user._GetOilCnt += temp_rec._GetOilCnt;
        temp_user._ConsumeOilCnt += temp_rec._ConsumeOilCnt;
        temp_user._ComboCnt += temp_rec._ComboCnt;
        // Max combo keeps the best ever value; the other counters add up.
        temp_user._MaxCombo = Mathf.Max(temp_user._MaxCombo, temp_rec._MaxCombo);
        temp_user._TotalPlayTime += temp_rec._PlayTime;
        temp_user._TotalFeverCnt += temp_rec._FeverCnt;
        temp_user._TotalCrashCnt += temp_rec._CrashCnt;

        switch (_GameMode)
        {
            case GameMode.STAGE:
                MonoSingleton<AnalyticsManager>.instance.SendStageData();
                if (isclear)
                {
                    temp_user._ClearStageCnt++;
                    temp_user._LastStage = Mathf.Max(temp_user._LastStage, _StageNum);
                    temp_user._TotalScore += _CurGoalScore;

                    if (temp_user._LStageInfo == null)
                        temp_user._LStageInfo = new List<StageInfo>();
                    // Pads the list so index _StageNum - 1 exists, giving each new entry its
                    // 1-based ID. Clearing stage 5 with 2 entries adds IDs 3, 4 and 5.
                    while (temp_user._LStageInfo.Count < _StageNum)
                        temp_user._LStageInfo.Add(new StageInfo { _StageID = temp_user._LStageInfo.Count + 1 });

                    StageInfo temp_stage = temp_user._LStageInfo[_StageNum - 1];
                    temp_stage._IsClear = true;
                    temp_stage._MaxScore = Mathf.Max(temp_stage._MaxScore, _CurGoalScore);
                }
                else
                    temp_user._FailStageCnt++;
                // The total score is reported on a clear and on a fail alike.
                ReportLeaderBoard(temp_user._TotalScore, "stage");
                break;

            case GameMode.INFINITY:
                temp_user._InfiBestMiles = Mathf.Max(temp_user._InfiBestMiles, infinitytemp);
                temp_user._InfiTotalMiles += infinitytemp;
                // Best distance is truncated to whole units for the leaderboard.
                ReportLeaderBoard((long)temp_user._InfiBestMiles, "infinity");
                break;

            case GameMode.MULTIPLAY:
                temp_user._TotalPlayCnt++;
                if (isclear)
                {
                    temp_user._WinCnt++;
                    temp_user._WinningStreak++;
                    temp_user._LosingStreak = 0;
                }
                else
                {
                    temp_user._LoseCnt++;
                    temp_user._LosingStreak++;
                    temp_user._WinningStreak = 0;
                }
                ReportLeaderBoard(temp_user._WinCnt, "versus");
                break;
        }

        // Cleared after folding, so a later SaveRecord after ContinueGame does not add this run
        // twice.
        temp_info._TempUserInfo = default(StageClearedUserInfo);
        MonoSingleton<LocalDatabase>.instance.SetUserData();
    }

    // 기록을 리더보드에 (게임센터, 구글 플레이 게임 : 로그인해 있을 때만 올라간다)
    private void ReportLeaderBoard(long score, string id)
    {
        MonoSingleton<AGCManager>.instance.SetLeaderBoard(score, id);
        MonoSingleton<GPGSManager>.instance.ReportScore(score, id);
    }

    private void GiveKeys(int keys)
    {
        GameInfoManager temp_info = MonoSingleton<GameInfoManager>.instance;

        // Overwrites rather than adds, so each result carries only its own keys.
        temp_info._AccumulateKeys = keys;
        temp_info._TempUserKeyInfo._IsSaved = true;
        temp_info._TempUserKeyInfo._KeyMoney = keys;
        MonoSingleton<NetworkManager>.instance.EenewalUserData();
    }

    #endregion

    #region 점수, 피버, 스킬

    public void SetFever(bool isfever)
    {
        _IsFever = isfever;
        if (!isfever)
            return;

        _IsFeverSkill = true;
        // Stops the fuel drain in Update until GameInfoManager clears the flag again.
        MonoSingleton<GameInfoManager>.instance._IsNoOilFray = true;
        CreateFeverItem();
        StartCoroutine(OnFever());
    }

    // 맵 블록의 피버 자리(FeverPos)마다 피버 기어를 놓는다. 피버가 끝나면 GameInfoManager 가 거둬 간다
    private void CreateFeverItem()
    {
        MapPoolManager temp_pool = MonoSingleton<MapPoolManager>.instance;
        foreach (FeverPos temp_pos in FindObjectsOfType<FeverPos>())
        {
            foreach (FeverItem temp_item in temp_pos._ItemList)
            {
                // _IsCreate keeps a fever spot from receiving a second gear when fever starts
                // again.
                if (temp_item._IsCreate)
                    continue;

                temp_item._IsCreate = true;
                // The first entry of the item pool serves as the fever gear.
                GameObject obj = temp_pool.Instantiate(temp_pool._ItemList[0].name);
                obj.transform.position = temp_item._Trans.position;
                obj.GetComponent<AI_Item>()._IsFeverVer = true;
                MonoSingleton<GameInfoManager>.instance.ReadyFeverItemRemove(obj);
            }
        }
    }

    // 피버가 끝나면 모은 피버 점수를 받는다
    IEnumerator OnFever()
    {
        yield return new WaitForSeconds(_FeverTime);

        _IsFever = false;
        MonoSingleton<GameInfoManager>.instance.CalculateFeverScore(_PlayerTrans);

        // Polled once per frame until GameInfoManager ends the no-oil state.
        while (MonoSingleton<GameInfoManager>.instance._IsNoOilFray)
            yield return null;

        _IsFeverSkill = false;
    }

    // 오일을 밟으면 눌려 있던 인게임 버튼을 푼다
    public void BtnReset()
    {
        MonoSingleton<GameInfoManager>.instance._IsBtnClick = false;
    }

    public void OnTimeUIScale()
    {
        // Expects a TweenScale on the time label. Resetting it first replays the pulse even if it
        // is mid-tween.
        TweenScale temp_ts = _TimeLabel.GetComponent<TweenScale>();
        temp_ts.ResetToBeginning();
        temp_ts.enabled = true;
    }

    #endregion

    #region HUD, 이펙트 (MapPoolManager 의 풀에서)

    public void AddGearHud(Transform trans, string score)
    {
        HudObject temp_hud = PopHud(_GearHud, trans);
        temp_hud._NonSkill.SetActive(true);
        temp_hud._Skill.SetActive(false);
        temp_hud._label.text = score;
    }

    public void AddGearHudForSkill(Transform trans, string score)
    {
        HudObject temp_hud = PopHud(_GearHud, trans);
        temp_hud._NonSkill.SetActive(false);
        temp_hud._Skill.SetActive(true);
        temp_hud._slabel.text = score;
    }

    public void GetItemCombo(Transform trans, int combo)
    {
        PopHud(_ComboHud, trans)._label.text = string.Format("x{0}", combo);
    }

    private HudObject PopHud(string name, Transform trans)
    {
        // Every HUD comes from the pool and is bound to its target before StaticHudUI sets it up.
        HudObject temp_hud = MonoSingleton<MapPoolManager>.instance.Instantiate(name).GetComponent<HudObject>();
        temp_hud._target = trans;
        temp_hud.StaticHudUI();
        return temp_hud;
    }

    public void GetItemEffect(Item item, Vector3 pos, bool isfever)
    {
        StartEffectPlay(_ItemEff, pos);
    }

    public GameObject StartEffectPlay(string name, Vector3 pos)
    {
        GameObject obj = MonoSingleton<MapPoolManager>.instance.Instantiate(name);
        obj.transform.position = pos;
        // Scale is reset because the destroy effects change it on pooled objects that are later
        // reused.
        obj.transform.localScale = Vector3.one;
        StartCoroutine(ReturnEffect(obj));
        return obj;
    }

    IEnumerator ReturnEffect(GameObject obj)
    {
        yield return _wait_effect;
        MonoSingleton<MapPoolManager>.instance.Remove(obj, obj.name);
    }

    // VS 에서 장애물에 부딪히면 튕긴다
    public void ShowCrushEffedct(Transform trans)
    {
        StartEffectPlay(_CrushEff, trans.position);
        _PlayerAI.ChangeState(AI_Base.AISTATE.ACCIDENT);
    }

    public void ShowDestroyEnemyEffect(Transform trans, GameObject obj, float scale)
    {
        StartEffectPlay(_ExplosionEff, trans.position).transform.localScale = Vector3.one * scale;
        obj.GetComponent<AI_Enemy>().ReturnToPool();
    }

    public void ShowDestroyObstacleEffect(Transform trans, GameObject obj, float scale)
    {
        StartEffectPlay(_ExplosionEff, trans.position).transform.localScale = Vector3.one * scale;
        MonoSingleton<MapPoolManager>.instance.Remove(obj, obj.name);
    }

    public void ShowDestroyPlayerEffect_Multi(Transform trans, GameObject obj)
    {
        StartEffectPlay(_ExplosionEff, trans.position);
    }

    #endregion

    #region VS (PhotonProtocol 이 상대 소식을 넘겨 준다)

    public void UpdateRecvToStartGame(int state)
    {
        // Marks that the start has arrived, which turns off the pre-start forfeit check in Update.
        _IsMultiStart = true;
        StartStage();
    }

    public void UpdataReceived(byte[] mapBlocks)
    {
        // Guests lay no blocks until this flag is set, so their road follows only the host's
        // order.
        _MapBlocks = mapBlocks;
        _IsMapBlockRecv = true;
    }

    // 상대가 끝났으면 내가 이긴다
    public void UpdataReceived(int state)
    {
        // Any state value counts as the opponent finishing. Update starts the clear on its next
        // live frame.
        _MultiCar.OnCarDestroy();
        _IsOtherPlayerOut = true;
    }

    public void UpdataReceived(int messageNum, float posX, float dist)
    {
        // The opponent's distance is passed relative to ours, so a positive value means they are
        // ahead.
        _MultiCar.SetCarInformation(messageNum, posX, dist - infinitytemp);
    }

    public void UpdataReceivedToStanding(double time)
    {
        // Rank 1 when our remaining time is at least the opponent's, ties included.
        MonoSingleton<GameInfoManager>.instance.temp_Ranking = StageTime >= time ? 1 : 2;
    }

    #endregion
}
