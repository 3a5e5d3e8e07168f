// Stand-in for Unity's Social API as Google Play Games serves it (not available here): no local user is
// signed in until the host or a test calls Social.HostSignIn; HostSignOut signs them out again. Authenticate
// answers whether a user is signed in. While signed in, achievement progress is recorded in Social.Achievements
// and leaderboard scores in Social.Scores.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get; internal set; }

        public void Authenticate(Action<bool> callback) { callback(authenticated); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        /// <summary>Achievement progress (0-100) reported while signed in, by id.</summary>
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        /// <summary>The last score reported while signed in, by leaderboard id.</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        static Social()
        {
            Engine.Resetting += () =>
            {
                HostSignOut();
                Achievements.Clear();
                Scores.Clear();
            };
        }

        /// <summary>The host or a test signs the local user in under that name.</summary>
        public static void HostSignIn(string userName)
        {
            localUser.userName = userName;
            localUser.authenticated = true;
        }

        public static void HostSignOut()
        {
            localUser.userName = null;
            localUser.authenticated = false;
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated)
                Achievements[achievementID] = Math.Max(progress, Achievements.GetValueOrDefault(achievementID));
            callback(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
                Scores[board] = score;
            callback(localUser.authenticated);
        }

        public static void ShowAchievementsUI() { Debug.Log("Play Games: achievements shown"); }

        public static void ShowLeaderboardUI() { Debug.Log("Play Games: leaderboards shown"); }
    }
}
