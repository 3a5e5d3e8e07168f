// Stand-in for the AdColony SDK (ad network plugin, not available here): no interstitial is ready until the
// host or a test calls Ads.HostMakeReady(zoneId). A request takes one ready ad of that zone and answers
// OnRequestInterstitial, or OnRequestInterstitialFailed when there is none, on the next frame as the SDK's
// native callbacks do (through the Google Play Games stand-in's next-frame runner). ShowAd plays it at once:
// audio starts, stops, and the ad closes. The answers come through the events the game subscribes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait }

    public class AppOptions
    {
        public AdOrientationType AdOrientation { get; set; }
    }

    public class AdOptions { }

    public class Zone { }

    public class InterstitialAd { }

    public static class Ads
    {
        static readonly List<string> s_Ready = new List<string>();

        static Ads()
        {
            UnityEngine.Engine.Resetting += () =>
            {
                s_Ready.Clear();
                OnConfigurationCompleted = null;
                OnRequestInterstitial = OnAudioStarted = OnAudioStopped = OnClosed = null;
                OnRequestInterstitialFailed = null;
            };
        }

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnAudioStarted;
        public static event Action<InterstitialAd> OnAudioStopped;
        public static event Action<InterstitialAd> OnClosed;

        /// <summary>The host or a test makes one interstitial ready in that zone.</summary>
        public static void HostMakeReady(string zoneId) { s_Ready.Add(zoneId); }

        /// <summary>
        /// Answers at once and ignores appId and options. The SDK reports configuration later,
        /// through its native callback.
        /// </summary>
        public static void Configure(string appId, AppOptions options, params string[] zoneIds)
        {
            OnConfigurationCompleted?.Invoke(zoneIds.Select(id => new Zone()).ToList());
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            GooglePlayGames.PlayGamesHelperObject.RunOnGameThread(() =>
            {
                if (s_Ready.Remove(zoneId)) OnRequestInterstitial?.Invoke(new InterstitialAd());
                else OnRequestInterstitialFailed?.Invoke();
            });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null) return;
            OnAudioStarted?.Invoke(ad);
            OnAudioStopped?.Invoke(ad);
            OnClosed?.Invoke(ad);
        }
    }
}
