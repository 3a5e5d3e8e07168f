// Stand-in for Stan's Assets IOS Native Game Center (Asset Store plugin, not available here): no player is
// signed in until the host or a test calls GameCenterManager.HostSignIn; until then every call answers
// failure. While signed in, achievement progress and reported scores are recorded in memory
// (Achievements, ReportedScores). Each call answers at once through the event the game subscribes.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Models;
using UnityEngine;

public enum GK_TimeSpan { ALL_TIME }

public enum GK_CollectionType { FRIENDS }

public class GK_AchievementTemplate
{
    public string Id;
    public float Progress;
}

public class GK_Score
{
    public string LeaderboardId;
    public long LongScore;
}

public class GK_Leaderboard
{
    public string Id;

    // Only the local player plays here, so every span and collection holds the same best score.
    public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection) =>
        GameCenterManager.ReportedScores.Where(s => s.LeaderboardId == Id).OrderByDescending(s => s.LongScore).FirstOrDefault();
}

public static class GameCenterManager
{
    static string s_Player;

    static GameCenterManager()
    {
        Engine.Resetting += () =>
        {
            s_Player = null;
            OnAuthFinished = OnAchievementsLoaded = null;
            OnAchievementsProgress = null;
            OnScoreSubmitted = OnLeadrboardInfoLoaded = null;
            Achievements.Clear();
            ReportedScores.Clear();
        };
    }

    public static event Action<Result> OnAuthFinished;
    public static event Action<Result> OnAchievementsLoaded;
    public static event Action<GK_AchievementProgressResult> OnAchievementsProgress;
    public static event Action<GK_LeaderboardResult> OnScoreSubmitted;
    public static event Action<GK_LeaderboardResult> OnLeadrboardInfoLoaded;
    // Nothing resets achievements here, so this never fires.
    public static event Action<Result> OnAchievementsReset { add { } remove { } }

    public static readonly List<GK_AchievementTemplate> Achievements = new List<GK_AchievementTemplate>();

    /// <summary>Every score reported while signed in, in order.</summary>
    public static readonly List<GK_Score> ReportedScores = new List<GK_Score>();

    /// <summary>The host or a test signs a Game Center player in.</summary>
    public static void HostSignIn(string playerName) { s_Player = playerName; }

    public static void HostSignOut() { s_Player = null; }

    // null while signed in; else why a call failed
    internal static Error SignInError => s_Player == null ? new Error("Game Center: no player is signed in") : null;

    public static void RegisterAchievement(string id)
    {
        if (!Achievements.Any(a => a.Id == id)) Achievements.Add(new GK_AchievementTemplate { Id = id });
    }

    // Signs the player in; once signed in, the achievements are loaded.
    public static void Init()
    {
        Error error = SignInError;
        OnAuthFinished?.Invoke(new Result(error));
        if (error == null) OnAchievementsLoaded?.Invoke(new Result());
    }

    public static void ShowLeaderboards() { Debug.Log("Game Center: leaderboards shown"); }

    public static void ShowAchievements() { Debug.Log("Game Center: achievements shown"); }

    public static void ReportScore(long score, string leaderboardId, long context)
    {
        Error error = SignInError;
        if (error == null) ReportedScores.Add(new GK_Score { LeaderboardId = leaderboardId, LongScore = score });
        OnScoreSubmitted?.Invoke(new GK_LeaderboardResult(error, new GK_Leaderboard { Id = leaderboardId }));
    }

    public static void LoadLeaderboardInfo(string leaderboardId)
    {
        OnLeadrboardInfoLoaded?.Invoke(new GK_LeaderboardResult(SignInError, new GK_Leaderboard { Id = leaderboardId }));
    }

    public static void SubmitAchievement(float percent, string id, bool notifyComplete)
    {
        Error error = SignInError;
        GK_AchievementTemplate achievement = null;
        if (error == null)
        {
            RegisterAchievement(id);
            achievement = Achievements.First(a => a.Id == id);
            achievement.Progress = Math.Max(achievement.Progress, percent);
        }
        OnAchievementsProgress?.Invoke(new GK_AchievementProgressResult(error, achievement));
    }
}
