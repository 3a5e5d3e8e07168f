// Stand-in for Stan's Assets IOS Native iCloud game saves and logger (Asset Store plugin, not available here):
// while a Game Center player is signed in (GameCenterManager.HostSignIn), saves are files in the
// "GameCenterSaves" folder under Application.persistentDataPath, so they outlive a run; signed out, every
// call answers failure. Each call answers at once through the event the game subscribes.
using System;
using System.Collections.Generic;
using System.IO;
using SA.Common.Models;
using UnityEngine;

public static class ISN_Logger
{
    public static void Log(object message, LogType logType) { Debug.Log(message); }
}

public class ISN_GameSaves
{
    public static readonly ISN_GameSaves Instance = new ISN_GameSaves();

    static ISN_GameSaves()
    {
        Engine.Resetting += () =>
        {
            ActionGameSaved = null;
            ActionSavesFetched = null;
        };
    }

    public static event Action<GK_SaveResult> ActionGameSaved;
    public static event Action<GK_FetchResult> ActionSavesFetched;

    internal static string Folder => Path.Combine(Application.persistentDataPath, "GameCenterSaves");

    public void SaveGame(byte[] data, string name)
    {
        Error error = GameCenterManager.SignInError;
        if (error == null)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, name), data);
        }
        ActionGameSaved?.Invoke(new GK_SaveResult(error, error == null ? new GK_SavedGame(name) : null));
    }

    public void FetchSavedGames()
    {
        Error error = GameCenterManager.SignInError;
        var saves = new List<GK_SavedGame>();
        if (error == null && Directory.Exists(Folder))
            foreach (string file in Directory.GetFiles(Folder)) saves.Add(new GK_SavedGame(Path.GetFileName(file)));
        ActionSavesFetched?.Invoke(new GK_FetchResult(error, saves));
    }

    public void DeleteSavedGame(string name)
    {
        string file = Path.Combine(Folder, name);
        if (GameCenterManager.SignInError == null && File.Exists(file)) File.Delete(file);
    }
}

public class GK_SavedGame
{
    public string Name { get; }
    public byte[] Data { get; private set; }

    public event Action<GK_SaveDataLoaded> ActionDataLoaded;

    internal GK_SavedGame(string name) { Name = name; }

    public void LoadData()
    {
        string file = Path.Combine(ISN_GameSaves.Folder, Name);
        Error error = GameCenterManager.SignInError;
        if (error == null && !File.Exists(file)) error = new Error("iCloud: no saved game named " + Name);
        if (error == null) Data = File.ReadAllBytes(file);
        ActionDataLoaded?.Invoke(new GK_SaveDataLoaded(error, this));
    }
}
