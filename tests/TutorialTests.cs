/*
 * Drives the tutorial objects built by PrologueScene one page at a time. Swipe centres a page
 * through the tutorial's UICenterOnChild and steps one frame so that page's animation starts.
 * Checks reads the page indicator sprites: the centred page shows img_page_sele and the others
 * img_page_nor. The basic tutorial is run over a lobby, covering its touch, score and oil pages
 * and the flags it sets on closing. The full tutorial, shown as a popup, covers its slip, booster
 * and slow pages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J24: the tutorials; each page's animation plays when its page is centred.
public class TutorialTests : GameTest
{
    // a swipe of the tutorial's scroll ends with UICenterOnChild centring the page
    static void Swipe(TutorialBase tutorial, GameObject page)
    {
        // Centring the page directly gives the same result as the scroll's drag ending.
        tutorial._UICOC.CenterOn(page.transform);
        // One frame is stepped so the centring and the page's start take effect before any
        // asserts.
        Engine.Step();
    }

    /// <summary>
    /// One entry per page, in page order, so index n is page n + 1.
    /// </summary>
    static string[] Checks(TutorialBase tutorial) => tutorial._PageCheck.Select(c => c.spriteName).ToArray();

    [Fact]
    public void BasicTutorialOverTheLobbyAdvancesItsPagesAndSetsTheFlagsWhenClosed()
    {
        PrologueScene.StartGame();
        Social.HostSignIn("player");
        // A lobby camera object and a stage light are created first; the light is switched off
        // while the tutorial shows and back on when it closes.
        new GameObject("Lobby").AddComponent<CameraMoving>();
        var stageLight = new GameObject("StageLight").AddComponent<Light>();
        var tutorial = PrologueScene.Tutorial(typeof(TutorialBasic), 3);
        tutorial.gameObject.SetActive(true);

        // The scroll only appears once the fade-in has finished.
        Assert.True(Engine.RunUntil(() => tutorial._Scroll.activeSelf, 2f));     // after the fade in
        Engine.Step();
        Assert.False(stageLight.gameObject.activeSelf);
        // On the first play the achievement is reported at 100.
        Assert.Equal(100.0, Social.Achievements["ACHIEVEMENT_ID_PLACEHOLDER"]); // first play
        Assert.Equal(new[] { "img_page_sele", "img_page_nor", "img_page_nor" }, Checks(tutorial));

        var touch = tutorial._TouchPage.GetComponent<TouchPage>();               // the car moves left, then right
        // The car first reaches the left side, then the right touch circle shows, then the car
        // moves right.
        Assert.True(Engine.RunUntil(() => touch._PlayerTrans.localPosition.x <= -0.25f, 2f));
        Assert.True(Engine.RunUntil(() => touch._RightTouchCircle.activeSelf, 1f));
        Assert.True(Engine.RunUntil(() => touch._PlayerTrans.localPosition.x >= 0.5f, 2f));

        Swipe(tutorial, tutorial._ScorePage);                                    // items are picked, the gauge fills
        var score = tutorial._ScorePage.GetComponent<ScorePage>();
        Assert.Equal(new[] { "img_page_nor", "img_page_sele", "img_page_nor" }, Checks(tutorial));
        Assert.Equal(0f, score._Gauge.fillAmount);
        // After 1.6 s the first item has been picked and the second is showing with its effect.
        Engine.Run(1.6f);
        Assert.False(score._LItems[0].activeSelf);
        Assert.True(score._LItems[1].activeSelf && score._Effect[0].activeSelf);
        Assert.True(Engine.RunUntil(() => score._ClearObjTrans.gameObject.activeSelf, 2f));
        Assert.InRange(score._Gauge.fillAmount, 0.99f, 1.01f);
        Assert.True(score._LItems.All(i => !i.activeSelf));
        // The page picks up five items, one sound each.
        Assert.Equal(5, AudioCenter.Played.Count(s => s == "in_get_item"));

        Swipe(tutorial, tutorial._OilPage);                                      // six taps drain the oil, then it refills
        var oil = tutorial._OilPage.GetComponent<OilPage>();
        // The oil gauge starts at 0.8 and is drained by taps until the effect shows, ending around
        // 0.2.
        Assert.Equal(0.8f, oil._Gauge.fillAmount);
        Assert.True(Engine.RunUntil(() => oil._Effect.activeSelf, 7f));
        Assert.InRange(oil._Gauge.fillAmount, 0.19f, 0.25f);
        Assert.False(oil._OilObj.activeSelf);
        Assert.Contains("in_get_oil", AudioCenter.Played);
        // Once the effect has played, the gauge goes back to exactly 0.8.
        Assert.True(Engine.RunUntil(() => oil._Gauge.fillAmount == 0.8f, 1f));

        PrologueScene.Tap(tutorial._Upper.transform.Find("CloseBtn").gameObject);
        // Unity's equality makes a destroyed tutorial compare equal to null, so this waits for the
        // close to destroy it.
        Assert.True(Engine.RunUntil(() => tutorial == null, 2f));
        Assert.True(stageLight.gameObject.activeSelf);
        Assert.True(GameInfoManager.instance._IsTutorialShow);
        // Closing marks the tutorial as shown and clears the request to show it.
        Assert.False(GameInfoManager.instance._IsShowTutorial);
    }

    /// <summary>
    /// The same six-page run is checked on both TutorialFull and TutorialBase.
    /// </summary>
    [Theory]
    [InlineData(typeof(TutorialFull))]
    [InlineData(typeof(TutorialBase))]
    public void FullTutorialPopupPlaysTheSlipBoosterAndSlowPages(System.Type type)
    {
        PrologueScene.StartGame();
        var tutorial = PrologueScene.Tutorial(type, 6);
        // Set before the object is activated, so the tutorial starts in popup mode.
        tutorial._IsPopup = true;                                                // as the how-to popup shows it
        tutorial.gameObject.SetActive(true);
        Engine.Run(0.1f);
        Assert.True(tutorial._Scroll.activeSelf && tutorial._TLight.gameObject.activeSelf);
        var sound = Object.FindObjectOfType<SoundManager>();

        Swipe(tutorial, tutorial._SlipPage);                                     // the car slips on the oil, then stops
        var slip = tutorial._SlipPage.GetComponent<SlipPage>();
        // Index 3 is the fourth page, the slip page.
        Assert.Equal("img_page_sele", Checks(tutorial)[3]);
        Assert.True(Engine.RunUntil(() => slip._HeyTexture.activeSelf, 1.1f));
        Engine.Run(0.2f);
        // During the slip the car turns more than 5 degrees, and it ends back at identity.
        Assert.True(Quaternion.Angle(Quaternion.identity, slip._SlipCar.transform.localRotation) > 5f);
        Assert.Contains("hey_09", AudioCenter.Played);
        Assert.True(Engine.RunUntil(() => !slip._HeyTexture.activeSelf, 3f));
        Assert.Equal(Quaternion.identity, slip._SlipCar.transform.localRotation);

        Swipe(tutorial, tutorial._BoosterPage);                                  // the finger swipes up: booster
        var booster = tutorial._BoosterPage.GetComponent<BoosterPage>();
        Assert.True(Engine.RunUntil(() => booster._BoosterEffObj.activeSelf, 2f));
        // The hand ends at y 250 at the top of its upward swipe, with the line hidden.
        Assert.Equal(250f, booster._HandTrans.localPosition.y);
        Assert.False(booster._LineObj.activeSelf);

        Swipe(tutorial, tutorial._SlowPage);                                     // the finger swipes down: slow
        var slow = tutorial._SlowPage.GetComponent<SlowPage>();
        Assert.True(Engine.RunUntil(() => slow._SlowEfrfObj.activeSelf, 2f));
        Assert.Equal(0f, slow._HandTrans.localPosition.y);
        // Clip names are cut to the part after the last '/' and de-duplicated, so this checks each
        // sound once, in the order it first played.
        Assert.Equal(new[] { "EFF_SLIDE_LONG", "EFF_SKILL_BOOSTER", "EFF_SKILL_SLOW" },
            sound._EfmStorage.OneShots.Select(c => c.name.Substring(c.name.LastIndexOf('/') + 1)).Distinct());

        PrologueScene.Tap(tutorial._Upper.transform.Find("CloseBtn").gameObject);
        // Unlike the basic run, the tutorial object still exists after closing; only its scroll is
        // hidden.
        Assert.True(Engine.RunUntil(() => GameInfoManager.instance._IsTutorialShow, 2f));
        Assert.False(tutorial._Scroll.activeSelf);
    }
}
