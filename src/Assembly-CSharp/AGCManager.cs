/*
 * Links the game to iOS Game Center through GameCenterManager and ISN_GameSaves: achievement
 * registration, score and achievement reporting, and saving and loading user data under the name
 * "userdata". A save turns UserInfo into a string with ConvertData.SaveData, encodes it as UTF-8
 * and stores it. A load fetches all saves, and HandleActionSavesFetched groups them by name into
 * GameSaves. CheckSavesOnDuplicates moves names with several saves into SavesConflicts. Load then
 * picks the unique save, or else the newest conflicting one, or else a fresh UserInfo.
 * HandleActionDataLoaded parses the data, resolves conflicts and reports the outcome through
 * MainMenu._D_Load_PR.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AGCManager : MonoSingleton<AGCManager>
{
    /// <summary>
    /// Static, so a second call or instance skips the work and event handlers are not added twice.
    /// </summary>
    private static bool IsInitialized = false;
    /// <summary>
    /// Saves from the latest fetch keyed by name; after CheckSavesOnDuplicates every remaining list
    /// holds exactly one save.
    /// </summary>
    private Dictionary<string, List<GK_SavedGame>> GameSaves = new Dictionary<string, List<GK_SavedGame>>();
    /// <summary>
    /// Names that had two or more saves, kept until a load picks one version and resolves the rest.
    /// </summary>
    private Dictionary<string, List<GK_SavedGame>> SavesConflicts = new Dictionary<string, List<GK_SavedGame>>();

    //Game savings
    //게임 세이빙

    private string SavingID = "userdata";

    /// <summary>
    /// Achievements are registered before Init is called; the IsInitialized guard makes this a
    /// one-time setup per process.
    /// </summary>
    public void InitializeAGC()
    {
        if (IsInitialized)
        {
            return;
        }

        //Nobody likes ban wave, so register all achievements in script befor usage.
        //Game Center Setting -- Achievement
        //업적 변경시 변경 필요
        GameCenterManager.RegisterAchievement("startgame");
        GameCenterManager.RegisterAchievement("drivemaster_I");
        GameCenterManager.RegisterAchievement("drivemaster_II");
        GameCenterManager.RegisterAchievement("drivemaster_III");
        GameCenterManager.RegisterAchievement("drivemaster_IV");
        GameCenterManager.RegisterAchievement("drivemaster_V");
        GameCenterManager.RegisterAchievement("oldfriend_I");
        GameCenterManager.RegisterAchievement("oldfriend_II");
        GameCenterManager.RegisterAchievement("oldfriend_III");
        GameCenterManager.RegisterAchievement("oldfriend_IV");
        GameCenterManager.RegisterAchievement("oldfriend_V");
        GameCenterManager.RegisterAchievement("themore_I");
        GameCenterManager.RegisterAchievement("themore_II");
        GameCenterManager.RegisterAchievement("themore_III");
        GameCenterManager.RegisterAchievement("themore_IV");
        GameCenterManager.RegisterAchievement("themore_V");
        GameCenterManager.RegisterAchievement("themore_VI");
        GameCenterManager.RegisterAchievement("outstandingchaser_I");
        GameCenterManager.RegisterAchievement("outstandingchaser_II");
        GameCenterManager.RegisterAchievement("outstandingchaser_III");
        GameCenterManager.RegisterAchievement("outstandingchaser_IV");
        GameCenterManager.RegisterAchievement("outstandingchaser_V");
        GameCenterManager.RegisterAchievement("runrun_I");
        GameCenterManager.RegisterAchievement("runrun_II");
        GameCenterManager.RegisterAchievement("runrun_III");
        GameCenterManager.RegisterAchievement("runrun_IV");
        GameCenterManager.RegisterAchievement("runrun_V");
        GameCenterManager.RegisterAchievement("combomaster_I");
        GameCenterManager.RegisterAchievement("combomaster_II");
        GameCenterManager.RegisterAchievement("combomaster_III");
        GameCenterManager.RegisterAchievement("combomaster_IV");
        GameCenterManager.RegisterAchievement("combomaster_V");
        GameCenterManager.RegisterAchievement("collector_I");
        GameCenterManager.RegisterAchievement("collector_II");
        GameCenterManager.RegisterAchievement("collector_III");
        GameCenterManager.RegisterAchievement("collector_IV");
        GameCenterManager.RegisterAchievement("collector_V");
        GameCenterManager.RegisterAchievement("becareful_I");
        GameCenterManager.RegisterAchievement("becareful_II");
        GameCenterManager.RegisterAchievement("becareful_III");
        GameCenterManager.RegisterAchievement("becareful_IV");
        GameCenterManager.RegisterAchievement("becareful_V");
        GameCenterManager.RegisterAchievement("becareful_VI");
        GameCenterManager.RegisterAchievement("challenger_I");
        GameCenterManager.RegisterAchievement("challenger_II");
        GameCenterManager.RegisterAchievement("challenger_III");
        GameCenterManager.RegisterAchievement("challenger_IV");
        GameCenterManager.RegisterAchievement("challenger_V");
        GameCenterManager.RegisterAchievement("niceguest");
        GameCenterManager.RegisterAchievement("margin_I");
        GameCenterManager.RegisterAchievement("margin_II");
        GameCenterManager.RegisterAchievement("margin_III");
        GameCenterManager.RegisterAchievement("margin_IV");
        GameCenterManager.RegisterAchievement("margin_V");
        GameCenterManager.RegisterAchievement("gallop_I");
        GameCenterManager.RegisterAchievement("gallop_II");
        GameCenterManager.RegisterAchievement("gallop_III");
        GameCenterManager.RegisterAchievement("gallop_IV");
        GameCenterManager.RegisterAchievement("gallop_V");

        // Subscribed before Init so the authentication result triggered by Init reaches
        // OnAuthFinished.
        GameCenterManager.OnAuthFinished += OnAuthFinished;
        GameCenterManager.OnScoreSubmitted += OnScoreSubmitted;
        GameCenterManager.OnLeadrboardInfoLoaded += OnLeadrboardInfoLoaded;
        //  업적처리 완료
        GameCenterManager.OnAchievementsProgress += HandleOnAchievementsProgress;
        //  리셋
        GameCenterManager.OnAchievementsReset += HandleOnAchievementsReset;
        //  업적 정보 받아옴
        GameCenterManager.OnAchievementsLoaded += OnAchievementsLoaded;

        GameCenterManager.Init();
        IsInitialized = true;
    }

    public void GamedataDelete()
    {
        // Deletes the saved game stored under the fixed name "userdata".
        ISN_GameSaves.Instance.DeleteSavedGame(SavingID);
    }

    public void GameSaveForIOS()
    {
        Save(SavingID);
    }


    /// <summary>
    /// Adds ActionGameSaved on each call and HandleActionGameSaved removes it, so each pending save
    /// has one handler.
    /// </summary>
    void Save(string name)
    {
        ISN_Logger.Log("Start to save game!", LogType.Log);
        ISN_GameSaves.ActionGameSaved += HandleActionGameSaved;
        //게임데이터 바이트화 하기

        string output = ConvertData.SaveData(MonoSingleton<UserDataManager>.instance._UserInfo);

        // UTF-8 here matches the decoding in HandleActionDataLoaded.
        byte[] gameData = Encoding.UTF8.GetBytes(output);
        ISN_GameSaves.Instance.SaveGame(gameData, name);
    }

    public void GameLoadForIOS()
    {
        Fetch();
    }

    /// <summary>
    /// The handler is attached before the fetch starts so the result cannot be missed.
    /// </summary>
    void Fetch()
    {
        ISN_GameSaves.ActionSavesFetched += HandleActionSavesFetched;
        ISN_GameSaves.Instance.FetchSavedGames();
    }

    /// <summary>
    /// Order of choice: a unique save, then the most recently modified conflicting save, then a
    /// fresh profile.
    /// </summary>
    void Load()
    {
        ISN_Logger.Log("Start to load game!", LogType.Log);
        GK_SavedGame loadedSave = GetLoadedSave(SavingID);
        if (loadedSave == null && SavesConflicts.ContainsKey(SavingID))
        {
            //여러 기기에서 저장해 충돌한 세이브 : 가장 최근 것을 불러오고 그 데이터로 충돌을 해결한다
            SavesConflicts[SavingID].Sort((a, b) => b.ModificationDate.CompareTo(a.ModificationDate));
            // The sort is descending by ModificationDate, so of two conflicting saves the
            // later-modified one sits at index 0.
            loadedSave = SavesConflicts[SavingID][0];
        }
        // With no save at all, a fresh UserInfo is set up and SUCCESS is reported so the menu
        // carries on as for a new player.
        if (loadedSave == null)
        {
            ISN_Logger.Log("You don't have any saved game!", LogType.Log);

            MonoSingleton<UserDataManager>.instance.InitUserInfo();
            MonoSingleton<MainMenu>.instance._TempUserInfo = new UserInfo();
            // Leaves _TempUserInfo pointing at the same object as UserDataManager._UserInfo.
            MonoSingleton<MainMenu>.instance._TempUserInfo = MonoSingleton<UserDataManager>.instance._UserInfo;

            MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.SUCCESS;
            return;
        }

        // The handler is attached before LoadData; HandleActionDataLoaded removes it again.
        loadedSave.ActionDataLoaded += HandleActionDataLoaded;
        loadedSave.LoadData();
    }

    GK_SavedGame GetLoadedSave(string saveGameName)
    {
        // Taking [0] is enough because names with more than one save were moved out of GameSaves.
        return GameSaves.ContainsKey(saveGameName) ? GameSaves[saveGameName][0] : null;
    }

    //Show Leaderboard
    //리더보드 보여주기

    //아이폰 점수판을 게임센터에서 보여준다
    public void ShowIOSLeaderBoard()
    {
        GameCenterManager.ShowLeaderboards();
    }

    //아이폰 점수판 등록
    public void SetLeaderBoard(long score, string id)
    {
        // Reports the score with a context value of 0.
        GameCenterManager.ReportScore(score, id, 0L);
    }

    //아이폰 리더보드 정보 불러오기
    public void GetLeaderBoard(string id)
    {
        GameCenterManager.LoadLeaderboardInfo(id);
    }

    //Show Achievements
    //업적 보여주기

    //아이폰 업적을 게임센터에서 보여준다
    public void ShowIOSAchievements()
    {
        GameCenterManager.ShowAchievements();
    }

    //아이폰 엽적 세팅
    public void SetAchievements(string id)
    {
        // Reports the achievement as 100 percent complete.
        GameCenterManager.SubmitAchievement(100f, id, true);
    }

    /// <summary>
    /// On success, requests info for the three leaderboard ids "stage", "versus" and "infinity".
    /// </summary>
    void OnAuthFinished(SA.Common.Models.Result res)
    {
        if (res.IsSucceeded)
        {
            GameCenterManager.LoadLeaderboardInfo("stage");
            GameCenterManager.LoadLeaderboardInfo("versus");
            GameCenterManager.LoadLeaderboardInfo("infinity");
        }
        else
        {
        }
    }

    /// <summary>
    /// On success, asks for the player's all-time friends score on the leaderboard; the returned
    /// value is not used.
    /// </summary>
    void OnScoreSubmitted(GK_LeaderboardResult result)
    {
        if (result.IsSucceeded)
        {
            GK_TimeSpan timeSpan = GK_TimeSpan.ALL_TIME;
            GK_CollectionType collection = GK_CollectionType.FRIENDS;

            result.Leaderboard.GetCurrentPlayerScore(timeSpan, collection);
        }
    }

    /// <summary>
    /// Removes itself on its first call, so later leaderboard-info results are not handled here.
    /// </summary>
    void OnLeadrboardInfoLoaded(GK_LeaderboardResult result)
    {
        GameCenterManager.OnLeadrboardInfoLoaded -= OnLeadrboardInfoLoaded;
        if (result.IsSucceeded)
        {
            GK_TimeSpan timeSpan = GK_TimeSpan.ALL_TIME;
            GK_CollectionType collection = GK_CollectionType.FRIENDS;
            
            GK_Score score = result.Leaderboard.GetCurrentPlayerScore(timeSpan, collection);
        }
    }

    void OnAchievementsLoaded(SA.Common.Models.Result result)
    {
        ISN_Logger.Log("OnAchievementsLoaded", LogType.Log);
        ISN_Logger.Log(result.IsSucceeded, LogType.Log);

        if (result.IsSucceeded)
        {
            ISN_Logger.Log("Achievements were loaded from iOS Game Center", LogType.Log);

            foreach (GK_AchievementTemplate a in GameCenterManager.Achievements)
            {
                ISN_Logger.Log(a.Id + ":  " + a.Progress, LogType.Log);
            }
        }
    }

    void HandleOnAchievementsReset(SA.Common.Models.Result obj)
    {
        ISN_Logger.Log("All Achievements were reset", LogType.Log);
    }

    void HandleOnAchievementsProgress(GK_AchievementProgressResult result)
    {
        if (result.IsSucceeded)
        {
            GK_AchievementTemplate achievement = result.Achievement;
            ISN_Logger.Log(achievement.Id + ":  " + achievement.Progress, LogType.Log);
        }
    }

    /// <summary>
    /// Sets _IsAppleDataSave only when the save succeeds; a failure is only logged.
    /// </summary>
    void HandleActionGameSaved(GK_SaveResult res)
    {
        ISN_GameSaves.ActionGameSaved -= HandleActionGameSaved;

        if (res.IsSucceeded)
        {
            ISN_Logger.Log("Saved game with name " + res.SavedGame.Name, LogType.Log);
            ISN_Logger.Log("------------------------------------------", LogType.Log);
            MonoSingleton<GameInfoManager>.instance._IsAppleDataSave = true;
        }
        else
        {
            ISN_Logger.Log("Failed: " + res.Error.Message, LogType.Log);
        }
    }

    /// <summary>
    /// On success it decodes UTF-8, rebuilds UserInfo through ConvertData.LoadData and marks the
    /// load SUCCESS; on failure it marks FAIL.
    /// </summary>
    void HandleActionDataLoaded(GK_SaveDataLoaded res)
    {
        res.SavedGame.ActionDataLoaded -= HandleActionDataLoaded;

        if (res.IsSucceeded)
        {
            ISN_Logger.Log("Data loaded. data Length: " + res.SavedGame.Data.Length, LogType.Log);

            string str = Encoding.UTF8.GetString(res.SavedGame.Data);

            MonoSingleton<MainMenu>.instance._TempUserInfo = new UserInfo();
            MonoSingleton<MainMenu>.instance._TempUserInfo = (UserInfo)ConvertData.LoadData(str);
            // Overwrites every conflicting version with the loaded bytes, then drops the entry so
            // a later load does not resolve it again.
            if (SavesConflicts.ContainsKey(SavingID))
            {
                ISN_GameSaves.Instance.ResolveConflictingSavedGames(SavesConflicts[SavingID], res.SavedGame.Data);
                SavesConflicts.Remove(SavingID);
            }
            MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.SUCCESS;
            MonoSingleton<GameInfoManager>.instance._IsAppleDataLoad = true;
            ISN_Logger.Log("HandleActionDataLoaded: 데이터 파싱해서 불러들임", LogType.Log);
        }
        else
        {
            ISN_Logger.Log("Failed: " + res.Error.Message, LogType.Log);
            MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.FAIL;
        }
    }

    /// <summary>
    /// On failure the menu is told FAIL and Load is never reached.
    /// </summary>
    void HandleActionSavesFetched(GK_FetchResult res)
    {
        ISN_GameSaves.ActionSavesFetched -= HandleActionSavesFetched;

        if (res.IsSucceeded)
        {
            foreach (GK_SavedGame save in res.SavedGames)
            {
                ISN_Logger.Log("The name of the save game " + save.Name, LogType.Log);
            }
            ISN_Logger.Log("------------------------------------------", LogType.Log);
            // Both maps are cleared so entries from an earlier fetch do not survive into this one.
            GameSaves.Clear();
            SavesConflicts.Clear();
            foreach (GK_SavedGame save in res.SavedGames)
            {
                if (!GameSaves.ContainsKey(save.Name))
                {
                    GameSaves.Add(save.Name, new List<GK_SavedGame>());
                }
                GameSaves[save.Name].Add(save);
            }
            ISN_Logger.Log("Check the saves on duplicates", LogType.Log);
            CheckSavesOnDuplicates();
            Load();
        }
        else
        {
            MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.FAIL;
        }
    }

    /// <summary>
    /// Example: a fetch with two "userdata" saves and one other save leaves 1 name in
    /// SavesConflicts and 1 in GameSaves.
    /// </summary>
    void CheckSavesOnDuplicates()
    {
        // The loop works over a copy because removing from GameSaves while enumerating it would
        // throw InvalidOperationException.
        Dictionary<string, List<GK_SavedGame>> developedGameSaves = new Dictionary<string, List<GK_SavedGame>>(GameSaves);

        foreach (KeyValuePair<string, List<GK_SavedGame>> kvp in developedGameSaves)
        {
            if (kvp.Value.Count > 1)
            {
                // The ContainsKey check keeps Add from throwing ArgumentException on a repeated
                // name.
                if (!SavesConflicts.ContainsKey(kvp.Key))
                {
                    SavesConflicts.Add(kvp.Key, kvp.Value);
                }
                GameSaves.Remove(kvp.Key);
            }
        }
        ISN_Logger.Log("------------------------------------------", LogType.Log);
        ISN_Logger.Log("Duplicates " + SavesConflicts.Count, LogType.Log);
        ISN_Logger.Log("Unique saves " + GameSaves.Count, LogType.Log);
        ISN_Logger.Log("------------------------------------------", LogType.Log);
    }
}
