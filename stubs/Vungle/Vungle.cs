// Stand-in for the Vungle SDK (ad network plugin, not available here): no ad is ready in a placement until the
// host or a test calls Vungle.HostMakeReady(placementId, completedView). playAd plays a ready ad at once, using it
// up, and ends it through onAdFinishedEvent with the view the host chose (watched to the end or not); with none
// ready it does nothing.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    static readonly Dictionary<string, bool> s_Ready = new Dictionary<string, bool>();

    static Vungle()
    {
        UnityEngine.Engine.Resetting += () =>
        {
            s_Ready.Clear();
            onAdFinishedEvent = null;
        };
    }

    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    /// <summary>The host or a test makes an ad ready in that placement; completedView: whether it is watched to the end.</summary>
    public static void HostMakeReady(string placementId, bool completedView) { s_Ready[placementId] = completedView; }

    // Nothing to set up here.
    public static void init(string appId) { }

    public static bool isAdvertAvailable(string placementId) => s_Ready.ContainsKey(placementId);

    public static void playAd(string placementId)
    {
        if (s_Ready.Remove(placementId, out bool completedView))
            onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = completedView });
    }
}
