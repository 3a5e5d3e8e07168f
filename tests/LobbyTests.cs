/*
 * Opens the stage lobby from the start menu, taps the screen through LobbyScene.TouchScreen, and
 * reads the result from GameInfoManager's mode and current stage and from LobbyCamera's loading
 * objects. One test checks that a tap on a stage button sets that stage, counts the loading
 * percentage up from "0%" and loads "NewInGame". The other checks that a Wall-layer panel over the
 * buttons, or a tap between buttons, starts nothing. Both tests first call ChangeLobbyPage and
 * wait until the first menu page is off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J11: in the stage lobby a tap on a 3D stage button starts that stage: "NewInGame" loads behind the
// loading screen's progress.
public class LobbyTests : GameTest
{
    [Fact]
    public void TappedStageButtonLoadsThatStageWithItsProgressShown()
    {
        var menu = LobbyScene.StartMenu();
        // This is set after the start menu exists but before the lobby is built, so the car's
        // drive checked below is toward this stage.
        MonoSingleton<UserDataManager>.instance._UserInfo._LastStage = 3;
        var lobby = LobbyScene.Lobby();
        var loaded = new List<string>();
        // The handler is added before the page change so every later scene load is recorded by
        // name. Nothing removes it.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        menu.ChangeLobbyPage();
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() == "Lobby" && !menu.UIPages[0].activeSelf, 5f));
        // Index 1 is labelled "2", and the centre tap below is expected to hit that button.
        Assert.Equal("2", Object.FindObjectOfType<StageManager>()._LBtn[1]._Num.text);
        Engine.Run(2f);                                                   // the car drives to the last cleared stage
        Near(lobby._StageCar._Spline.GetPoint(0.1f), lobby._StageCar.transform.position);

        var camera = lobby.GetComponent<LobbyCamera>();
        Assert.False(camera._LoadingObj.activeSelf);
        LobbyScene.TouchScreen(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));   // the button labelled 2
        var shown = new List<string>();
        // Each frame's percentage text is collected until it reads "50%". This lets the later
        // check prove the count started at "0%" rather than jumping there.
        Assert.True(Engine.RunUntil(() =>
        {
            shown.Add(camera._text.text);
            return camera._text.text == "50%";
        }, 3f));
        Assert.Equal(GameMode.STAGE, MonoSingleton<GameInfoManager>.instance._GameMode);
        Assert.Equal(2, MonoSingleton<GameInfoManager>.instance._mCurStage);
        Assert.True(camera._LoadingObj.activeInHierarchy);               // the loading screen with a tip
        Assert.NotEqual("", lobby._LoadingTipTxt.text);
        Assert.True(Engine.RunUntil(() => loaded.Contains("NewInGame"), 2f));
        Assert.Contains("0%", shown);
        Assert.Equal("100%", camera._text.text);
        Assert.Equal(1f, camera.slider.fillAmount);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void TapsOnAPanelOrBesideTheButtonsStartNoStage()
    {
        var menu = LobbyScene.StartMenu();
        var lobby = LobbyScene.Lobby();
        menu.ChangeLobbyPage();
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() == "Lobby" && !menu.UIPages[0].activeSelf, 5f));
        var camera = lobby.GetComponent<LobbyCamera>();
        // A collider on the Wall layer, 5 units in front of the UI camera, is set up to cover the
        // view. The stage buttons behind it should then get no tap.
        var panel = Scenes.Child("Panel", camera._UICamera.transform);   // a UI panel over the map
        panel.layer = LayerMask.NameToLayer("Wall");
        panel.transform.localPosition = new Vector3(0f, 0f, 5f);
        panel.AddComponent<BoxCollider>();

        LobbyScene.TouchScreen(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));   // over stage 2
        LobbyScene.TouchScreen(new Vector3(Screen.width * 0.3f, Screen.height / 2f, 0f)); // between two buttons
        Engine.Run(2f);
        Assert.Equal(GameMode.NONE, MonoSingleton<GameInfoManager>.instance._GameMode);
        Assert.Equal(-1, MonoSingleton<GameInfoManager>.instance._mCurStage);
        Assert.False(camera._LoadingObj.activeSelf);

        // With the panel hidden, the same centre tap gets through. This shows the refusal above
        // came from the panel, not from the tap's position.
        panel.SetActive(false);
        LobbyScene.TouchScreen(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        Engine.Run(0.5f);
        Assert.Equal(2, MonoSingleton<GameInfoManager>.instance._mCurStage);
    }
}
