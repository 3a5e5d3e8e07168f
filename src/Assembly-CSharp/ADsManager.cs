/*
 * Shows video ads from three networks (AdColony interstitials, Unity Ads rewarded video and a
 * Vungle helper), and all three are started from Start. Callers choose an entry point and pass an
 * ADsTYPE, which is kept in _type. The completion callbacks read _type to decide whether to close
 * the notice popup and, for REPLAYGAME, restart the game, and they reset it to NONE once handled.
 * The AdColony path is a request-and-wait loop: WaitRequestForADsColony requests an interstitial
 * and polls every frame. Ads_OnRequestInterstitial shows the ad and signals the loop, and
 * Ads_OnRequestInterstitialFailed clears _IsRequesting so the loop asks again. After 2 seconds
 * without an ad the loop gives up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADsManager : MonoSingleton<ADsManager>
{
    public enum ADsTYPE
    {
        NONE,
        ADSCAR,
        PLAYCNT,
        ADDKEY,
        REPLAYGAME,
    }

    /// <summary>
    /// Interstitial handed over by Ads_OnRequestInterstitial, shown by ShowAdsForADscolony and set
    /// back to null in Ads_OnClosed.
    /// </summary>
    private AdColony.InterstitialAd Ad;
    
    /// <summary>
    /// Gates ShowAdditionalRewardsADs; while false, that call records _type and the sound flag but
    /// shows nothing.
    /// </summary>
    public bool _IsVADsReady;

    private const string android_game_id = "YOUR_UNITY_ADS_ANDROID_GAME_ID";

    private const string ios_game_id = "YOUR_UNITY_ADS_IOS_GAME_ID";
    /// <summary>
    /// Which caller asked for the current ad; HandleShowResult and Ads_OnClosed branch on it and
    /// reset it to NONE after handling.
    /// </summary>
    public ADsManager.ADsTYPE _type;

    /// <summary>
    /// Seconds counted by WaitRequestForADsColony; set back to 0 on every exit so the next wait
    /// starts from zero.
    /// </summary>
    private float temp_time;
    /// <summary>
    /// True while an AdColony request is outstanding; both the success and failure callbacks clear
    /// it, and the wait loop re-requests when it sees false.
    /// </summary>
    private bool _IsRequesting;
    /// <summary>
    /// Set by Ads_OnRequestInterstitial to tell the wait loop the ad arrived; the loop clears it as
    /// it exits.
    /// </summary>
    private bool _IsShowADs;

    #region Ad_identifier
    string zonestr_skip_Android = "YOUR_ADCOLONY_ANDROID_ZONE_ID";
    string appId_Android = "YOUR_ADCOLONY_ANDROID_APP_ID";

    string appId_Ios = "YOUR_ADCOLONY_IOS_APP_ID";
    string zoneString_Ios = "YOUR_ADCOLONY_IOS_ZONE_ID";

    /// <summary>
    /// Active AdColony ids, filled with the Android values by ADsColonyInit or ConfigureAds;
    /// zoneString is used for every interstitial request.
    /// </summary>
    string appId = string.Empty;
    string zoneString = string.Empty;

    #endregion


    protected override void Awake()
    {
        // Keeps the manager and its AdColony event subscriptions alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        ADsColonyInit();
        UnityADsInit();
        VungleInit();
    }

    public void ADsColonyInit()
    {
        appId = appId_Android;
        zoneString = zonestr_skip_Android;

        //  초기화
        AdColony.AppOptions AppOptions = new AdColony.AppOptions();
        AppOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationPortrait;
        // Handlers are attached before Configure so callbacks raised by configuration and later
        // requests reach this instance.
        AdColony.Ads.OnConfigurationCompleted += Ads_OnConfigurationCompleted;
        AdColony.Ads.OnClosed += Ads_OnClosed;
        AdColony.Ads.OnRequestInterstitial += Ads_OnRequestInterstitial;
        AdColony.Ads.OnRequestInterstitialFailed += Ads_OnRequestInterstitialFailed;
        AdColony.Ads.OnAudioStarted += Ads_OnAudioStarted;
        AdColony.Ads.OnAudioStopped += Ads_OnAudioStopped;
        AdColony.Ads.Configure(appId, AppOptions, zoneString);
    }

    public void UnityADsInit()
    {
        // The second argument is the Unity Ads test-mode flag, here off.
        Advertisement.Initialize(android_game_id, false);
    }

    public void VungleInit()
    {
        MonoSingleton<VungleHelper>.instance.onInitButton();
    }

    #region Called By MonoBehavior

    public void ConfigureAds()
    {
        appId = appId_Android;
        zoneString = zonestr_skip_Android;
        Advertisement.Initialize(android_game_id);
        //  초기화
        AdColony.AppOptions AppOptions = new AdColony.AppOptions();
        AppOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationPortrait;
        AdColony.Ads.OnConfigurationCompleted += Ads_OnConfigurationCompleted;
        AdColony.Ads.OnClosed += Ads_OnClosed;
        AdColony.Ads.OnRequestInterstitial += Ads_OnRequestInterstitial;
        AdColony.Ads.OnRequestInterstitialFailed += Ads_OnRequestInterstitialFailed;
        AdColony.Ads.OnAudioStarted += Ads_OnAudioStarted;
        AdColony.Ads.OnAudioStopped += Ads_OnAudioStopped;
        AdColony.Ads.Configure(appId, AppOptions, zoneString);
    }

    /// <summary>
    /// Result handling for this path runs through Ads_OnClosed, which reacts only to ADSCAR.
    /// </summary>
    public void ShowADsCarCrushAds(ADsManager.ADsTYPE type)
    {
        MonoSingleton<GameInfoManager>.instance._IsAdsSound = true;
        _type = type;
        StartCoroutine(WaitRequestForADsColony());


    }

    public void ShowAdsForADscolony()
    {
        AdColony.Ads.ShowAd(Ad);
    }

    public void ShowAdditionalRewardsADs(ADsManager.ADsTYPE type)
    {
        MonoSingleton<GameInfoManager>.instance._IsAdsSound = true;
        _type = type;
        if (_IsVADsReady)
        {
            MonoSingleton<VungleHelper>.instance.onPlayADs();
        }
        else
        {
        }
    }

    /// <summary>
    /// Uses the Unity Ads "rewardedVideo" placement; if it is not ready, _type is cleared and the
    /// popup closed at once so the UI is not left waiting.
    /// </summary>
    public void ShowPlayCountAds(ADsManager.ADsTYPE type)
    {
        _type = ADsManager.ADsTYPE.NONE;
        _type = type;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            _type = ADsManager.ADsTYPE.NONE;
            NoticePopup.instance.ClosePopupToADs();
        }
    }

    #endregion

    /// <summary>
    /// For ADSCAR and REPLAYGAME, Finished and Skipped are treated alike; Failed leaves _type and
    /// the popup as they are, and PLAYCNT, ADDKEY and NONE do nothing here.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (_type)
        {
            case ADsManager.ADsTYPE.NONE:
                break;
            case ADsManager.ADsTYPE.ADSCAR:
                switch (result)
                {
                    case ShowResult.Finished:
                        _type = ADsManager.ADsTYPE.NONE;
                        NoticePopup.instance.ClosePopupToADs();
                        break;
                    case ShowResult.Skipped:             
                        _type = ADsManager.ADsTYPE.NONE;
                        NoticePopup.instance.ClosePopupToADs();
                        break;
                    case ShowResult.Failed:
                        break;
                }
                break;
            case ADsManager.ADsTYPE.REPLAYGAME:
                switch (result)
                {
                    case ShowResult.Finished:
                        _type = ADsManager.ADsTYPE.NONE;
                        NoticePopup.instance.ClosePopupToADs();
                        MonoSingleton<GameManager>.instance.ReplayGame();
                        break;
                    case ShowResult.Skipped:
                        _type = ADsManager.ADsTYPE.NONE;
                        NoticePopup.instance.ClosePopupToADs();
                        MonoSingleton<GameManager>.instance.ReplayGame();
                        break;
                    case ShowResult.Failed:
                        break;
                }
                break;

        }
       
    }

    private void Ads_OnAudioStopped(AdColony.InterstitialAd obj)
    {
     
    }

    private void Ads_OnAudioStarted(AdColony.InterstitialAd obj)
    {
   
    }

    private void Ads_OnRequestInterstitialFailed()
    {
        _IsRequesting = false;
    }

    /// <summary>
    /// Timing example: at 60 fps deltaTime is about 0.0167, so about 120 frames pass before the 2.0
    /// second limit is hit; a failed request is retried on the next frame.
    /// </summary>
    IEnumerator WaitRequestForADsColony()
    {
        AdColony.Ads.RequestInterstitialAd(zoneString, null);
        _IsRequesting = true;
        while(true)
        {
            // Success exit; the ad has already been shown by Ads_OnRequestInterstitial.
            if (_IsShowADs)
            {
                _IsShowADs = false;            
                temp_time = 0;
                break;
            }
            temp_time += Time.deltaTime;

            // Timeout exit: clears _type, closes the popup and resumes the game.
            if (temp_time >= 2.0f)
            {
                temp_time = 0;
                _type = ADsManager.ADsTYPE.NONE;
                NoticePopup.instance.ClosePopupToADs();
                MonoSingleton<GameManager>.instance.Resume();
                break;
            }
            if (!_IsRequesting)
            {
                AdColony.Ads.RequestInterstitialAd(zoneString, null);
                _IsRequesting = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Shows the ad as soon as it loads instead of caching it for later.
    /// </summary>
    private void Ads_OnRequestInterstitial(AdColony.InterstitialAd obj)
    {
        _IsRequesting = false;
        _IsShowADs = true;
        //  보여줄 준비를 함
        Ad = obj;
        ShowAdsForADscolony();
    }

    private void Ads_OnClosed(AdColony.InterstitialAd obj)
    {
        // Only ADSCAR closes the popup here; every other type just drops the finished ad.
        Ad = null;
        switch (_type)
        {
            case ADsManager.ADsTYPE.NONE:
                break;
            case ADsManager.ADsTYPE.ADSCAR:
                {
                    _type = ADsManager.ADsTYPE.NONE;
                    NoticePopup.instance.ClosePopupToADs();
                    break;
                }               
        }
    }

    private void Ads_OnConfigurationCompleted(System.Collections.Generic.List<AdColony.Zone> obj)
    {
    }

    private void RequestAdcolony()
    {
        AdColony.Ads.RequestInterstitialAd(zoneString, null);
    }
}
