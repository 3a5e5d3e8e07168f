/*
 * Wraps the Vungle SDK for the rewarded ad on the result popup. onInitButton subscribes
 * OnAdFinished and starts the SDK once. onPlayADs checks whether an ad is ready, storing the
 * answer in ADsManager._IsVADsReady, and then either plays the ad or closes the popup and sends
 * "OnEffectAddkeyForFalse". When the ad ends, OnAdFinished checks readiness again, closes the
 * popup and sends "OnEffectAddkey" with whether the ad was watched to the end.
 */
using UnityEngine;

// 벙글 광고 : 추가 키 보상 광고 (결과 팝업의 광고 버튼)
public class VungleHelper : MonoSingleton<VungleHelper>
{
    private const string appID = "YOUR_VUNGLE_APP_ID";
    private const string placementID = "YOUR_VUNGLE_PLACEMENT_ID";

    /// <summary>
    /// Guards onInitButton so the finish handler is subscribed and init runs once; a second
    /// subscription would fire OnAdFinished twice per ad.
    /// </summary>
    private bool _IsInitialized = false;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this);
    }

    public void onInitButton()
    {
        if (_IsInitialized)
            return;

        Vungle.onAdFinishedEvent += OnAdFinished;
        Vungle.init(appID);
        _IsInitialized = true;
    }

    // 광고 준비 여부
    public bool ConfirmVADsReady()
    {
        // The availability answer is written to ADsManager as well as returned, so onPlayADs and
        // OnAdFinished both refresh that shared flag.
        MonoSingleton<ADsManager>.instance._IsVADsReady = Vungle.isAdvertAvailable(placementID);
        return MonoSingleton<ADsManager>.instance._IsVADsReady;
    }

    public void onPlayADs()
    {
        if (ConfirmVADsReady())
        {
            Vungle.playAd(placementID);
        }
        else
        {
            NoticePopup.instance.ClosePopupToADs();
            GameDataManager.SendProtocalMSG("OnEffectAddkeyForFalse");
        }
    }

    // 광고 끝 : 결과 팝업에 알려줌 (끝까지 봤으면 키 추가)
    void OnAdFinished(string placement, AdFinishedEventArgs args)
    {
        // Queries availability again after the ad, so ADsManager._IsVADsReady reflects whether
        // another ad is ready.
        ConfirmVADsReady();
        NoticePopup.instance.ClosePopupToADs();
        GameDataManager.SendProtocalMSG("OnEffectAddkey", args.IsCompletedView);
    }
}
