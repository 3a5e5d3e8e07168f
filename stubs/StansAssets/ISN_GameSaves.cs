// Stand-in for Stan's Assets IOS Native iCloud game saves and logger (Asset Store plugin, not available here):
// while a Game Center player is signed in (GameCenterManager.HostSignIn), saves are files in the
// "GameCenterSaves" folder under Application.persistentDataPath, so they outlive a run; signed out, every
// call answers failure. Each call answers at once through the event the game subscribes. A save another device
// made under the same name (HostSaveFromDevice) is fetched beside this device's one, in conflict with it, until
// ResolveConflictingSavedGames replaces them all with one save of the data given.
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
            foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)) saves.Add(new GK_SavedGame(Path.GetFileName(file), file));
        ActionSavesFetched?.Invoke(new GK_FetchResult(error, saves));
    }

    public void DeleteSavedGame(string name)
    {
        string file = Path.Combine(Folder, name);
        if (GameCenterManager.SignInError == null && File.Exists(file)) File.Delete(file);
    }

    public void ResolveConflictingSavedGames(List<GK_SavedGame> conflicts, byte[] data)
    {
        if (GameCenterManager.SignInError != null) return;
        foreach (GK_SavedGame save in conflicts) File.Delete(save.FilePath);
        File.WriteAllBytes(Path.Combine(Folder, conflicts[0].Name), data);
    }

    /// <summary>Another device of the signed-in player saved under that name at that time.</summary>
    public static void HostSaveFromDevice(string device, byte[] data, string name, DateTime modificationDate)
    {
        string file = Path.Combine(Folder, device, name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, data);
        File.SetLastWriteTimeUtc(file, modificationDate);
    }
}

public class GK_SavedGame
{
    public string Name { get; }
    public byte[] Data { get; private set; }
    public DateTime ModificationDate { get; }
    internal string FilePath { get; }

    public event Action<GK_SaveDataLoaded> ActionDataLoaded;

    internal GK_SavedGame(string name, string path = null)
    {
        Name = name;
        FilePath = path ?? Path.Combine(ISN_GameSaves.Folder, name);
        if (File.Exists(FilePath)) ModificationDate = File.GetLastWriteTimeUtc(FilePath);
    }

    public void LoadData()
    {
        Error error = GameCenterManager.SignInError;
        if (error == null && !File.Exists(FilePath)) error = new Error("iCloud: no saved game named " + Name);
        if (error == null) Data = File.ReadAllBytes(FilePath);
        ActionDataLoaded?.Invoke(new GK_SaveDataLoaded(error, this));
    }
}
