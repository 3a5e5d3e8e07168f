// Stand-in for Unity Ads (UnityEngine.Advertisements package, not available here): no placement is ready until
// the host or a test calls Advertisement.HostMakeReady. Show plays that ad at once, using it up, and hands the
// result the host chose to the caller's resultCallback; with none ready it answers Failed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static readonly Dictionary<string, ShowResult> s_Ready = new Dictionary<string, ShowResult>();

        static Advertisement() { Engine.Resetting += s_Ready.Clear; }

        /// <summary>The host or a test makes an ad ready in that placement; showing it ends with result.</summary>
        public static void HostMakeReady(string placementId, ShowResult result) { s_Ready[placementId] = result; }

        // Nothing to set up here.
        public static void Initialize(string gameId, bool testMode = false) { }

        public static bool IsReady(string placementId) => s_Ready.ContainsKey(placementId);

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = s_Ready.Remove(placementId, out ShowResult chosen) ? chosen : ShowResult.Failed;
            options?.resultCallback?.Invoke(result);
        }
    }
}
