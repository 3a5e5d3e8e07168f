using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J1: the start, as `dotnet run --project play` runs it.
public class StartTests : GameTest
{
    // Loads the first scene as the start does and runs until the menu shows a page.
    static List<string> Start(out float logoPeak)
    {
        var loaded = new List<string>();
        Scenes.Install();
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        SceneManager.LoadScene("Logo");
        float peak = 0f;
        Assert.True(Engine.RunUntil(() =>
        {
            var logo = Object.FindObjectOfType<LogoManager>();
            if (logo != null) peak = Mathf.Max(peak, logo._Logo.alpha);
            return Scenes.ActivePage() != null;
        }, 20f));
        logoPeak = peak;
        return loaded;
    }

    [Fact]
    public void LogoThenMainMenuTitlePageAndTheLoginIsCounted()
    {
        var loaded = Start(out float logoPeak);

        Assert.Equal(1f, logoPeak);                                   // the logo faded in, then out
        Assert.Equal(new[] { "Logo", "Main", "Init" }, loaded);
        Assert.Equal("MainTitle", Scenes.ActivePage());
        Assert.Equal(CurrentState.MAINMENU_PAGE, AndroidEscape.instance.CState);
        Assert.True(Object.FindObjectOfType<SoundManager>()._bgmStorage1.isPlaying);   // the menu BGM
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("LoginCount"));   // first login's settings
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("IsBGM"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("IsPrologue"));

        Engine.Reset();                                               // the app starts again
        Start(out _);
        Assert.Equal("MainTitle", Scenes.ActivePage());
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("LoginCount"));
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
    }
}
