using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// J12: the reward ad doubles a result's keys when Vungle has one ready; every fourth replay waits for an ad.
public class AdsTests : GameTest
{
    /// <summary>
    /// These must match the ids the game passes to Vungle and AdColony, since readiness is kept per
    /// id.
    /// </summary>
    const string VunglePlacement = "YOUR_VUNGLE_PLACEMENT_ID";
    const string AdColonyZone = "YOUR_ADCOLONY_ANDROID_ZONE_ID";
    static UserInfo User => UserDataManager.instance._UserInfo;

    [Fact]
    public void WithAnAdReadyTheClearPopupsAdButtonDoublesTheStageKeys()
    {
        Vungle.HostMakeReady(VunglePlacement, completedView: true);
        ServiceScene.StartMenu();
        var popup = Clear(ServiceScene.PlayStage(1));
        Assert.Equal(10, User._KeyMoney);                    // stage 1's reward
        var adButton = popup._AdditionKeyBtn;
        Assert.True(adButton.GetComponent<BoxCollider>().enabled);

        // The popup settles before the tap.
        Engine.Run(2f);
        ServiceScene.Tap(adButton);
        // The stub ends the ad inside playAd. The run lets the reward and the notice close: 10
        // keys become 20.
        Engine.Run(2f);
        Assert.Equal(20, User._KeyMoney);
        Assert.Equal("20", popup._KeyText.text);
        // One ad per result: the button turns off once it has been used.
        Assert.False(adButton.GetComponent<BoxCollider>().enabled);
        Assert.False(GameInfoManager.instance._IsAdsSound);   // the ad's notice closed
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void WithoutAnAdTheButtonIsOffAndAnAdLeftBeforeItsEndGivesNothing()
    {
        ServiceScene.StartMenu();
        var adButton = Clear(ServiceScene.PlayStage(1))._AdditionKeyBtn;
        Assert.False(adButton.GetComponent<BoxCollider>().enabled);
        Assert.Equal("btn_popup_goads_unable", adButton.GetComponent<UISprite>().spriteName);

        Vungle.HostMakeReady(VunglePlacement, completedView: false);
        // A second clear, this time with an ad ready, so the button turns on.
        adButton = Clear(ServiceScene.PlayStage(1))._AdditionKeyBtn;
        Assert.True(adButton.GetComponent<BoxCollider>().enabled);
        ServiceScene.Tap(adButton);
        Engine.Run(2f);
        // 10 + 10 from the two clears. An ad left before its end adds nothing.
        Assert.Equal(20, User._KeyMoney);                      // two clears, nothing for the ad
        Assert.False(adButton.GetComponent<BoxCollider>().enabled);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void EveryFourthReplayWaitsForAnAdUnlessAdsWereRemoved()
    {
        ServiceScene.StartMenu();
        var game = ServiceScene.PlayStage(1);
        for (int play = 1; play <= 4; play++) game = CrashAndReplay(game);
        // Each crash and replay adds one to _ADsCount: 4 after four replays.
        Assert.Equal(4, User._ADsCount);

        Advertisement.HostMakeReady("rewardedVideo", ShowResult.Finished);
        var next = CrashAndReplay(game);                       // the ad plays, then the stage again
        // A new GameManager means the stage was loaded again after the ad.
        Assert.NotEqual(game, next);
        Assert.False(Advertisement.IsReady("rewardedVideo"));
        // Showing the ad uses it up and resets the count from 4 to 0.
        Assert.Equal(0, User._ADsCount);

        User._ADsCount = 4;
        game = CrashAndReplay(next);                           // no ad ready: the stage again at once
        Assert.NotEqual(next, game);
        // With no ad ready, the count keeps rising (4 to 5), so the next replay tries again.
        Assert.Equal(5, User._ADsCount);

        Advertisement.HostMakeReady("rewardedVideo", ShowResult.Finished);
        User._IsNoADs = true;
        next = CrashAndReplay(game);                           // ads removed: straight to the stage
        Assert.NotEqual(game, next);
        // With ads removed, the ready ad is left unused, yet the count still rises from 5 to 6.
        Assert.True(Advertisement.IsReady("rewardedVideo"));
        Assert.Equal(6, User._ADsCount);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void AnAdColonyAdShownLateLeavesTheNextRequestItsWholeWait()
    {
        ServiceScene.StartMenu();
        ServiceScene.PlayStage(1);
        var ads = ADsManager.instance;
        Engine.Step();
        ads.ShowADsCarCrushAds(ADsManager.ADsTYPE.ADSCAR);
        Engine.Run(1.5f);                                     // no ad yet
        AdColony.Ads.HostMakeReady(AdColonyZone);
        Engine.Step();
        // The ad made ready late is shown on the next step and then closed.
        Assert.False(GameInfoManager.instance._IsAdsSound);  // shown and closed

        ads.ShowADsCarCrushAds(ADsManager.ADsTYPE.ADSCAR);
        Engine.Run(1f);
        // The first request's wait must not carry over. After 1 s the second request is still
        // waiting.
        Assert.True(GameInfoManager.instance._IsAdsSound);   // still waiting for an ad
        AdColony.Ads.HostMakeReady(AdColonyZone);
        Engine.Step();
        Assert.False(GameInfoManager.instance._IsAdsSound);
        ServiceScene.NoExceptions();
    }

    // the last gear picked up reaches the goal; the clear popup shows
    static ClearPopup Clear(GameManager game)
    {
        game.CurGoalScore = game._MaxGoalScore;
        // Fails the test if the popup has not shown within 3 s.
        Assert.True(Engine.RunUntil(() => game._ClearPopup.gameObject.activeInHierarchy, 3f));
        return game._ClearPopup;
    }

    // the car is destroyed (a hit without the bumper, as Obstacle does), then the fail popup's replay
    static GameManager CrashAndReplay(GameManager game)
    {
        game._PlayerAI.ChangeState(AI_Base.AISTATE.DESTORY);
        Assert.True(Engine.RunUntil(() => game._FailPopup.gameObject.activeInHierarchy, 3f));
        game._FailPopup.OnReplayBtn();
        // Two steps let the scene reload and a new GameManager appear.
        Engine.Step();
        Engine.Step();
        var next = GameManager.instance;
        // Only a newly loaded manager is started. If it is the same one, the callers' NotEqual
        // checks fail.
        if (next != game) next.StartStage();
        return next;
    }
}
