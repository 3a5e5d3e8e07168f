/*
 * Wraps the Play Games plugin for sign-in, a single cloud save slot named by SavingID,
 * achievements and leaderboards. Each cloud load, save or delete first opens that slot with
 * automatic conflict resolution and then continues in a callback chain. Results come back only as
 * state written into other singletons: a GoogleNetworkState in GameInfoManager._GNS, and for loads
 * also a DATALOAD_PROCESS_RESULT in MainMenu._D_Load_PR. Callers therefore poll those fields
 * rather than get a return value. InitializeGPGS configures and activates the platform once and
 * starts a sign-in on every call.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

// 구글 플레이 게임 서비스 : 로그인, 클라우드 저장/불러오기/삭제, 업적, 리더보드 (iOS 는 AGCManager)
public class GPGSManager : MonoSingleton<GPGSManager>
{
    /// <summary>
    /// Guards configuration and activation, so repeated InitializeGPGS calls only retry the
    /// sign-in.
    /// </summary>
    private bool _IsInitialized = false;
    public bool _IsAuthenticating = false;      //로그인 진행 중 (끝나면 결과는 Social.localUser.authenticated)

    //게임 세이빙
    private string SavingID = "userdata";
    /// <summary>
    /// Holds the bytes from OnSaveToCloud until OnSavedGameOpenedToWrite commits them. A second
    /// save that starts before the first open completes replaces them, so only the latest payload
    /// is written.
    /// </summary>
    private byte[] _SaveData;

    //리더보드 변경시 변경 필요
    private const string LeaderboardID = "LEADERBOARD_ID_PLACEHOLDER";

    public void InitializeGPGS()
    {
        if (!_IsInitialized)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            _IsInitialized = true;
        }

        // 로그인 결과는 Social.localUser.authenticated 로 확인한다.
        _IsAuthenticating = true;
        // The callback clears the in-progress flag whether sign-in succeeded or not.
        Social.localUser.Authenticate((bool success) =>
        {
            _IsAuthenticating = false;
            Debug.Log("GPGS login : " + success);
        });
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    void OpenSavedGame(Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        // ReadCacheOrNetwork may answer from the local cache. When the cached and cloud copies
        // conflict, the copy with the longer recorded playtime is kept.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SavingID, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, callback);
    }

    //클라우드 불러오기
    public void OnLoadFromCloud()
    {
        OpenSavedGame(OnSavedGameOpenedToRead);
    }

    void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
        }
        else
        {
            // A failed open is reported as "no file" and ends the menu's load step as failed.
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.LOAD_ERROR_NOFILE;
            MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.FAIL;
        }
    }

    void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.LOAD_ERROR_LOADFAIL;
            MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.FAIL;
            return;
        }

        // A zero-length read means the slot exists but holds nothing. The menu's temporary info is
        // then set to the local UserInfo, and the load still counts as a success.
        if (data.Length == 0)
        {
            //저장된 게임이 없음 : 유저 정보는 그대로 둔다
            MonoSingleton<MainMenu>.instance._TempUserInfo = MonoSingleton<UserDataManager>.instance._UserInfo;
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.LOAD_INITSUCCESS;
        }
        else
        {
            // The raw bytes are kept in GameInfoManager, and a deserialized UserInfo is handed to
            // the menu.
            MonoSingleton<GameInfoManager>.instance._mLoadedData = data;
            MonoSingleton<MainMenu>.instance._TempUserInfo = MonoSingleton<BinaryFomaManager>.instance.Deserialize<UserInfo>(data);
            MonoSingleton<GameInfoManager>.instance._IsGoogleDataLoad = true;
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.LOAD_SUCCESS;
        }
        // Reached from both branches above. The read-failure path has already returned with FAIL.
        MonoSingleton<MainMenu>.instance._D_Load_PR = DATALOAD_PROCESS_RESULT.SUCCESS;
    }

    //클라우드 저장
    public void OnSaveToCloud(byte[] data)
    {
        _SaveData = data;
        OpenSavedGame(OnSavedGameOpenedToWrite);
    }

    void OnSavedGameOpenedToWrite(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // The metadata update is empty, so only the data bytes are committed and no metadata
            // field is changed.
            SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().Build();
            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, update, _SaveData, OnSavedGameWritten);
        }
        else
        {
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.SAVE_ERROR_NOFILE;
        }
    }

    void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            MonoSingleton<GameInfoManager>.instance._IsGoogleDataSave = true;
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.SAVE_SUCCESS;
        }
        else
        {
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.SAVE_ERROR_SAVEFAIL;
        }
    }

    //클라우드 삭제
    public void DeleteGameData()
    {
        OpenSavedGame(OnSavedGameOpenedToDelete);
    }

    void OnSavedGameOpenedToDelete(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // Delete is issued without a callback, so DELETE_DATA_SUCCESS means the open
            // succeeded, not that the deletion was confirmed.
            PlayGamesPlatform.Instance.SavedGame.Delete(game);
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.DELETE_DATA_SUCCESS;
        }
        else
        {
            MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.DELETE_DATA_ERROR;
        }
    }

    //업적
    public void UnlockAchievement(string id)
    {
        // Reporting 100 percent progress unlocks the achievement. The result is ignored.
        Social.ReportProgress(id, 100.0, (bool success) => { });
    }

    public void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    //리더보드
    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ReportScore(long score, string id)
    {
        Social.ReportScore(score, id, (bool success) => { });
    }

    public void ShowSpecificLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardID);
    }
}
