using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J1 (the logo part): the logo fades in, stays, fades out, then scene "Main" is asked for.
public class StartTests : GameTest
{
    [Fact]
    public void LogoFadesInAndOutThenMainLoads()
    {
        var logo = Make<LogoManager>("LogoManager");
        logo._Logo = Make<UITexture>("Logo", logo.transform);
        logo._Logo.alpha = 0f;
        string loaded = null;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;

        Engine.Run(0.25f);
        Assert.InRange(logo._Logo.alpha, 0.4f, 0.6f);   // fading in at 2 a second
        Engine.Run(1f);
        Assert.Equal(1f, logo._Logo.alpha);              // shown for a second
        Assert.Null(loaded);
        Engine.Run(0.9f);
        Assert.True(logo._Logo.alpha <= 0f);             // faded out
        Assert.Equal("Main", loaded);
    }
}
