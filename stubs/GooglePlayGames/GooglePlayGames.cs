// Stand-in for the Google Play Games plugin (Google's Unity plugin, not available here): the platform, its
// configuration and the saved games client. Sign-in goes through Social (Social.cs): while no local user is signed
// in, every saved game call answers AuthenticationError. Signed in, a saved game is a file of that name in the
// "PlayGamesSaves" folder under Application.persistentDataPath (opening one that does not exist makes it empty),
// so saves outlive a run. Each call answers on the next frame through the caller's callback, run in the Update of
// the plugin's hidden queue runner object, as the plugin does on the game thread.
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        // Nothing to set up here: the saved games client is always served.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate() => Instance;

        public void SignOut() { Social.HostSignOut(); }

        public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("Play Games: leaderboard " + leaderboardId + " shown"); }
    }

    // The plugin's hidden object that runs the answers on the game thread: what is queued in a frame runs in the
    // next frame's Update. It is a scene object, so Engine.Reset drops it with the answers still waiting.
    class PlayGamesHelperObject : MonoBehaviour
    {
        static PlayGamesHelperObject s_Instance;
        readonly List<(int frame, Action action)> m_Queue = new List<(int, Action)>();

        internal static void RunOnGameThread(Action action)
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("PlayGames_QueueRunner").AddComponent<PlayGamesHelperObject>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            s_Instance.m_Queue.Add((Time.frameCount, action));
        }

        void Update()
        {
            foreach (var entry in m_Queue.ToArray())
            {
                if (entry.frame >= Time.frameCount) continue;
                m_Queue.Remove(entry);
                entry.action();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }

    class SavedGameFile : ISavedGameMetadata
    {
        public string Path;
    }

    class SavedGameClient : ISavedGameClient
    {
        static SavedGameRequestStatus Status =>
            Social.localUser.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            PlayGamesHelperObject.RunOnGameThread(() =>
            {
                if (Status != SavedGameRequestStatus.Success) { callback(Status, null); return; }
                string folder = Path.Combine(Application.persistentDataPath, "PlayGamesSaves");
                Directory.CreateDirectory(folder);
                var file = new SavedGameFile { Path = Path.Combine(folder, filename) };
                if (!File.Exists(file.Path)) File.WriteAllBytes(file.Path, new byte[0]);
                callback(Status, file);
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            PlayGamesHelperObject.RunOnGameThread(() =>
                completedCallback(Status, Status == SavedGameRequestStatus.Success ? File.ReadAllBytes(((SavedGameFile)metadata).Path) : null));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            PlayGamesHelperObject.RunOnGameThread(() =>
            {
                if (Status == SavedGameRequestStatus.Success) File.WriteAllBytes(((SavedGameFile)metadata).Path, updatedBinaryData);
                callback(Status, metadata);
            });
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (Status == SavedGameRequestStatus.Success) File.Delete(((SavedGameFile)metadata).Path);
        }
    }
}
