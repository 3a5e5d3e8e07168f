/*
 * Tests the infinite mode's lobby start and its end-of-run key popup. The start is a screen tap
 * raycast onto the 3D button, which must load "NewInGame" in INFINITY mode at stage 1; EndOfRun
 * then shows InfinityPopup directly with a key count. Whether Vungle reports the placement ready
 * decides if the ad button can double those keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J20: the infinite page's 3D start button starts a run; at its end InfinityPopup counts up the keys won,
// and an ad, when one is ready, doubles them.
public class InfiniteTests : GameTest
{
    const string AdPlacement = "YOUR_VUNGLE_PLACEMENT_ID";   // VungleHelper's placement

    /// <summary>
    /// Sets the shown and the added keys to the same count and waits for the popup's count-up to
    /// reach it, so later checks start from a settled label.
    /// </summary>
    static InfinityPopup EndOfRun(int keys)
    {
        // as GameManager shows the result of an infinite run
        var popup = LobbyScene.InfinityPopup();
        popup.SetMileTxt_PosSetting("1234.5", 1234.5f);
        popup._KeyValue = keys;
        popup._AddKey = keys;
        popup.gameObject.SetActive(true);
        Assert.True(Engine.RunUntil(() => popup._KeyTxt.text == keys.ToString(), 3f));
        return popup;
    }

    [Fact]
    public void StartButtonStartsARunWhoseKeysAnAdDoubles()
    {
        var menu = LobbyScene.StartMenu();
        UserInfo user = MonoSingleton<UserDataManager>.instance._UserInfo;
        user._KeyMoney = 50;
        var page = LobbyScene.Infinite();
        var loaded = new List<string>();
        // Records every scene loaded from here on, so the wait below can find "NewInGame" among
        // them.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        menu.ChangeInfinitePage();
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() == "Infinite" && !menu.UIPages[0].activeSelf, 5f));

        LobbyScene.TouchScreen(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));   // the start button
        Assert.True(Engine.RunUntil(() => loaded.Contains("NewInGame"), 5f));
        Assert.Equal(GameMode.INFINITY, MonoSingleton<GameInfoManager>.instance._GameMode);
        Assert.Equal(1, MonoSingleton<GameInfoManager>.instance._mCurStage);
        Assert.Equal(1f, page.slider.fillAmount);
        Assert.NotEqual("", page._LoadingTipTxt.text);

        Vungle.HostMakeReady(AdPlacement, true);
        var popup = EndOfRun(12);
        Assert.Equal(36.27f, popup._ScoreObj.localPosition.x);
        Assert.Equal("Watch an ad: keys x2", popup._AdsBtnTxt.text);
        Assert.Equal("btn_popup_goads", popup._AdditionKeyBtn.GetComponent<UISprite>().spriteName);

        // Worked through: 12 keys doubled show 24, while the account rises only by the extra 12,
        // from 50 to 62, both in memory and in the saved record; the button's collider is off
        // afterwards.
        LobbyScene.Tap(popup._AdditionKeyBtn);
        Engine.Run(2f);                                                   // the keys count up to twice as many
        Assert.Equal("24", popup._KeyTxt.text);
        Assert.False(popup._AdditionKeyBtn.GetComponent<BoxCollider>().enabled);
        Assert.Equal(62, user._KeyMoney);
        Assert.Equal(62, MonoSingleton<LocalDatabase>.instance.GetUserData()._KeyMoney);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void WithNoAdReadyTheKeysCannotDouble()
    {
        LobbyScene.StartMenu();
        // No ad is made ready here, so the button starts unable with its collider off, and the
        // keys stay at 7 on screen and 50 in the account.
        MonoSingleton<GameInfoManager>.instance._GameMode = GameMode.INFINITY;   // a run has ended
        UserInfo user = MonoSingleton<UserDataManager>.instance._UserInfo;
        user._KeyMoney = 50;

        var popup = EndOfRun(7);
        Assert.Equal("btn_popup_goads_unable", popup._AdditionKeyBtn.GetComponent<UISprite>().spriteName);
        Assert.False(popup._AdditionKeyBtn.GetComponent<BoxCollider>().enabled);
        Engine.Run(2f);
        Assert.Equal("7", popup._KeyTxt.text);
        Assert.Equal(50, user._KeyMoney);
    }
}
