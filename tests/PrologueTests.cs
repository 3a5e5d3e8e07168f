/*
 * Tests the prologue end to end. Each test starts the game through PrologueScene.StartGame, wires
 * the title's start button and taps it, then advances the engine clock and checks the pages, the
 * typed text, the looping and one-shot sounds and the saved IsPrologue flag. The first test then
 * resets the engine and starts again to show the prologue is not loaded a second time. The second
 * test taps the skip button while page 1 is playing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J23: the prologue that the title's start buttons show once.
public class PrologueTests : GameTest
{
    // starts the game as the start does and taps the title's stage button
    static void StartAndTapStage(List<string> loaded)
    {
        PrologueScene.StartGame();
        // The handler is added only after StartGame, so the list records just the scenes loaded
        // from the tap onward, not the startup scenes.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        var title = Object.FindObjectOfType<MainTitle>();
        Assert.True(Engine.RunUntil(() => title._StartBtn.activeInHierarchy, 5f));
        // Gives the start button a UIButtonClick that calls StageStart on the title object, so the
        // tap below reaches the title's code.
        PrologueScene.Button(title._StartBtn, title.gameObject, "StageStart");
        PrologueScene.Tap(title._StartBtn);
        Engine.Step();
    }

    [Fact]
    public void PagesPlayInOrderWithTypedTextAndSoundsAndThePrologueIsShownOnce()
    {
        var loaded = new List<string>();
        StartAndTapStage(loaded);
        Assert.Equal(new[] { "Prologue" }, loaded);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("IsPrologue"));     // seen
        var manager = Object.FindObjectOfType<PrologueManager>();
        var pages = manager._lPageTrans;
        var sound = Object.FindObjectOfType<SoundManager>();
        var page1 = pages[0].GetComponent<ProloguePage_1>();

        Assert.True(Engine.RunUntil(() => page1._Text.activeSelf, 3f));  // faded in, page 1 plays
        Assert.True(manager._Btn.activeSelf);
        Assert.True(sound._LoopEfmStorage.isPlaying);                    // the pencil
        Engine.Run(0.25f);
        // After 0.25 s the text must be only partly typed: at least one character and at most nine
        // of the ten in "Prologue 1".
        Assert.InRange(manager._PageOneTxt.text.Length, 1, "Prologue 1".Length - 1);
        Engine.Run(0.5f);
        Assert.Equal("Prologue 1", manager._PageOneTxt.text);
        Assert.False(sound._LoopEfmStorage.isPlaying);                   // paused when the text is written
        Assert.True(Engine.RunUntil(() => page1._Bomb.gameObject.activeSelf, 4f));
        Near(new Vector3(208.4f, 25.4f, 0f), page1._PlayerObj.localPosition);
        Near(new Vector3(-95f, -32f, 0f), page1._EnemyObj.localPosition);

        // The position is compared exactly, so the slide has to finish exactly at x = 0, with the
        // previous page exactly at -780.
        Assert.True(Engine.RunUntil(() => pages[1].localPosition.x == 0f, 8f));   // slides to page 2
        Assert.Equal(-780f, pages[0].localPosition.x);
        var page2 = pages[1].GetComponent<ProloguePage_2>();
        Assert.True(page2._Text.activeSelf && sound._LoopEfmStorage.isPlaying);
        Assert.True(Engine.RunUntil(() => page2._AmazObj.activeSelf, 12f));
        // Exactly one of the two bodies is shown.
        Assert.True(page2._Body2.activeSelf != page2._Body3.activeSelf);

        Assert.True(Engine.RunUntil(() => pages[2].localPosition.x == 0f, 5f));   // then page 3
        Assert.True(pages[2].GetComponent<ProloguePage_3>()._Text.activeSelf);
        Assert.True(Engine.RunUntil(() => manager == null, 6f));                  // it fades out and is gone
        Assert.False(sound._LoopEfmStorage.isPlaying);
        // Only the part of each clip name after its last '/' is compared, so the path does not
        // matter but the order does.
        Assert.Equal(new[] { "ECAR_BOMB", "FIND_ITEM", "FIND_ITEM", "FIND_ITEM", "MUBBLE" },
            sound._EfmStorage.OneShots.Select(c => c.name.Substring(c.name.LastIndexOf('/') + 1)));

        // The check after this depends on the IsPrologue value of 2 lasting through Engine.Reset.
        Engine.Reset();                                                  // the next run does not show it
        loaded.Clear();
        StartAndTapStage(loaded);
        Engine.Run(1f);
        Assert.DoesNotContain("Prologue", loaded);
        Assert.Null(Object.FindObjectOfType<PrologueManager>());
    }

    [Fact]
    public void TheSkipButtonStopsThePencilAndClosesThePrologue()
    {
        StartAndTapStage(new List<string>());
        var manager = Object.FindObjectOfType<PrologueManager>();
        var page1 = manager._lPageObj[0].GetComponent<ProloguePage_1>();
        var sound = Object.FindObjectOfType<SoundManager>();
        Assert.True(Engine.RunUntil(() => page1._Text.activeSelf, 3f));
        Assert.True(sound._LoopEfmStorage.isPlaying);

        PrologueScene.Tap(manager._Btn);
        Assert.False(sound._LoopEfmStorage.isPlaying);
        Assert.True(Engine.RunUntil(() => !page1.gameObject.activeSelf, 1f));       // hidden under the fade
        Assert.True(manager._FadePanel.alpha > 0.9f && manager._lPageObj.All(p => !p.activeSelf) && !manager._BackGround.activeSelf);
        Assert.True(Engine.RunUntil(() => manager == null, 1f));
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("IsPrologue"));
        // After five more seconds no one-shot has played, so skipping also cancelled the page's
        // later sounds.
        Engine.Run(5f);
        Assert.Empty(sound._EfmStorage.OneShots);                        // page 1 stopped before its bomb
    }
}
