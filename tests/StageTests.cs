/*
 * Plays stages built from StageData through the scene helpers Load, Start, Hit, Swipe, Back and
 * Next, and checks how each one ends. A clear by score checks the keys, the saved record and the
 * skills it unlocks. Fails by destruction, oil or time are tested, along with pause, resume,
 * continue, replay, next stage and the back button. Each result also sends an analytics event, and
 * Cause reads the CauseFail of the latest one, so it only means something right after a result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using static InGameScene;

// J16: a stage from StageData ends in a clear (goal score) or a fail (destroyed, oil, time); pause, resume, continue,
// replay, next stage and the back button.
public class StageTests : GameTest
{
    /// <summary>
    /// Read from the current GameManager on each use, so it follows the new player car after each
    /// scene reload.
    /// </summary>
    static GameObject Player => GameManager.instance._PlayerTrans.gameObject;

    /// <summary>
    /// Last() throws on an empty list, so this must only be called after at least one result has
    /// been sent.
    /// </summary>
    static string Cause() => (string)Analytics.Events.Last().data["CauseFail"];

    [Fact]
    public void ReachingTheGoalClearsWithKeysRecordSkillUnlockAndNextStage()
    {
        // The callback edits the user data before the stage is built, so the booster level is in
        // place when the stage reads it.
        var gm = Load(GameMode.STAGE, 4, user => user._BoosterLevel = 1);   // bought in the garage
        var user = UserDataManager.instance._UserInfo;
        int keys = user._KeyMoney;
        Assert.Equal((60f, 50f, 600), (gm.StageTime, gm.CurFuel, gm._MaxGoalScore));   // stage 4's data
        Start(gm);
        // The combo makes the gains 10, 20, … 110 for a total of 660: after ten hits the score is
        // 550, so the eleventh hit passes the 600 goal.
        for (int i = 0; i < 11; i++) Hit(Player, AtPlayer("Item_Gear"));   // 10 + 20 + … + 110 with the combo
        Assert.True(Engine.RunUntil(() => gm._ClearPopup.gameObject.activeInHierarchy && gm._ClearEffect.activeSelf, 5f));
        Assert.Equal(CurrentState.INGAME_RESULT, AndroidEscape.instance.CState);
        // The key effects are checked part way through the count, before it finishes.
        Engine.Run(0.6f);
        Assert.NotEmpty(Active("KeyEffect"));                    // keys fly in while they are counted
        Engine.Run(2f);
        Assert.Equal("13", gm._ClearPopup._KeyText.text);
        // _LStageInfo is zero-based, so index 3 holds stage 4.
        Assert.Equal((keys + 13, 4, true), (user._KeyMoney, user._LastStage, user._LStageInfo[3]._IsClear));
        Assert.False(user._IsBooster || user._IsSlow);         // stage 4 unlocks booster and slow
        // The record read back from LocalDatabase shows that the clear was saved, not only held in
        // memory.
        var saved = LocalDatabase.instance.GetUserData();
        Assert.Equal((4, keys + 13, false), (saved._LastStage, saved._KeyMoney, saved._IsBooster));
        Assert.Equal(("Stage_4_Data", true), (Analytics.Events.Last().name, Analytics.Events.Last().data["IsClear"]));
        // The user's record and the event's MaxCombo must agree.
        Assert.Equal((12, 12), (user._MaxCombo, Analytics.Events.Last().data["MaxCombo"]));   // unbroken: the game's own counter

        // SendMessage calls the handler by name, just as the popup's button does.
        gm._ClearPopup.SendMessage("OnNextStageBtn");            // its button
        Assert.True(gm._NextStageLoad.gameObject.activeSelf);
        // The scene is loaded again, so gm is replaced by the GameManager that Next returns; the
        // old one is no longer the live stage.
        gm = Next(gm);
        Assert.Equal((5, 700), (gm._StageNum, gm._MaxGoalScore));
        Start(gm);
        Engine.Run(3.5f);                                        // the booster's gauge past 3
        // The swipe only takes effect once the booster gauge has passed 3, which is why the test
        // waits 3.5 s first.
        Swipe(900f, 1500f);                                      // up: the Next button's pause is over
        Assert.True(gm._IsInvincibility);

        gm._PlayerAI.ChangeState(AI_Base.AISTATE.DESTORY);
        Assert.True(Engine.RunUntil(() => gm._FailPopup.gameObject.activeInHierarchy, 3f));
        // Checked after a fail on stage 5, so that stage 4's keys are not counted a second time.
        Assert.Equal(0, GameInfoManager.instance._AccumulateKeys);   // no keys: the menu won't count stage 4's again
    }

    [Fact]
    public void NextOnTheTablesLastStageGoesBackToTheMenu()
    {
        // Stage 30 is past the end of the table, as the next line confirms.
        var gm = Load(GameMode.STAGE, 30);
        Assert.False(GameDataManager.instance._Stagedata.ContainsKey(30));
        Start(gm);
        // Setting the score straight to the goal forces a clear without driving.
        gm.CurGoalScore = gm._MaxGoalScore;
        Assert.True(Engine.RunUntil(() => gm._ClearPopup.gameObject.activeInHierarchy, 3f));
        gm._ClearPopup.SendMessage("OnNextStageBtn");
        // With no next stage in the table, the Next button returns to a menu page instead of
        // loading stage 31.
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() != null, 5f));
        // The current stage number is left at 30 rather than moved on.
        Assert.Equal(30, GameInfoManager.instance._mCurStage);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void DestroyedOutOfOilOrOutOfTimeFailsAndReplays()
    {
        // Stage 9 uses all three limits (score, oil and time), so each fail cause can happen on
        // it.
        var gm = Load(GameMode.STAGE, 9);    // score, oil and time
        var user = UserDataManager.instance._UserInfo;
        Start(gm);
        Hit(Player, AtPlayer("Obstacle_OBSTACLE"));
        Assert.True(Engine.RunUntil(() => gm._FailPopup.gameObject.activeInHierarchy, 2f));
        Assert.Equal("폭파", Cause());                            // destroyed
        // This first fail counts once as a failed stage and once as a destruction.
        Assert.Equal((1, 1), (user._FailStageCnt, user._DestroyCnt));
        Assert.Equal(CurrentState.INGAME_RESULT, AndroidEscape.instance.CState);

        // The replay is counted toward the ad counter (checked below), but no ad plays this early.
        gm._FailPopup.SendMessage("OnReplayBtn");                // no ad before the 4th replay
        gm = Next(gm);
        Assert.Equal(1, user._ADsCount);
        Start(gm);
        // After 49 s the stage is still running, and the oil runs out within the next 3 s.
        Engine.Run(49f);
        Assert.False(gm._IsGameOver);
        Assert.True(Engine.RunUntil(() => gm._FailPopup.gameObject.activeInHierarchy, 3f));
        Assert.Equal("오일부족", Cause());                         // 50 oil last 50 s

        gm._FailPopup.SendMessage("OnReplayBtn");
        gm = Next(gm);
        Start(gm);
        Engine.Run(20f);
        // The picked-up oil lasts beyond the 60 s clock, so this time the clock ends the stage
        // first.
        for (int i = 0; i < 3; i++) Hit(Player, AtPlayer("Item_Oil"));   // 30 + 15 oil last beyond the 60 s
        Engine.Run(39f);
        Assert.False(gm._IsGameOver);
        Assert.True(Engine.RunUntil(() => gm._FailPopup.gameObject.activeInHierarchy, 3f));
        Assert.Equal("시간부족", Cause());
        // The failed-stage count has added up across all three fails and both replays.
        Assert.Equal(3, user._FailStageCnt);
    }

    [Fact]
    public void PauseResumeContinueAndTheBackButton()
    {
        var gm = Load(GameMode.STAGE, 9);
        var popup = gm._PopupObject.GetComponent<PopupUI>();
        Start(gm);
        // 0.5 s lets the start popup slide out of view before the back button is tested.
        Engine.Run(0.5f);
        Assert.False(popup.gameObject.activeSelf);               // the start popup slid away

        // The back button does different things depending on AndroidEscape's state; each Back call
        // below is preceded by the state it acts in.
        Back();                                                  // INGAME: pause
        Assert.Equal(CurrentState.INGAME_POPUP, AndroidEscape.instance.CState);
        Assert.True(popup.gameObject.activeSelf && GameInfoManager.instance._IsPause);
        // These values are saved now, so the next check can show that nothing moved while paused.
        float time = gm.StageTime, z = gm._LastMap.position.z;
        Engine.Run(1f);
        Assert.Equal((time, z), (gm.StageTime, gm._LastMap.position.z));   // the road and the clock stand still
        Back();                                                  // INGAME_POPUP: resume
        Engine.Run(0.5f);
        Assert.Equal(CurrentState.INGAME, AndroidEscape.instance.CState);
        Assert.False(popup.gameObject.activeSelf || GameInfoManager.instance._IsPause);
        // Both values drop once play resumes: the clock counts down and the road moves toward
        // negative z.
        Assert.True(gm.StageTime < time && gm._LastMap.position.z < z);
        Back();
        // The popup's own resume button is tested after the back-button resume.
        popup.PopupButton(PopupBtn.RESUME);                      // its resume button (NGUI's event)
        Assert.True(gm._IsGamePlaying);

        Hit(Player, AtPlayer("Obstacle_OBSTACLE"));
        Engine.Run(1.6f);
        // Continue is pressed on the fail popup's parent PopupUI, which resumes play with the
        // clock and oil refilled to near their starting values of 60 and 50.
        gm._FailPopup._parentPopupUI.PopupButton(PopupBtn.CONTINUE);   // on from there, time and oil refilled
        Engine.Run(0.5f);
        Assert.False(gm._FailPopup.gameObject.activeInHierarchy || gm._IsGameOver || gm.IsPlayerDie);
        Assert.Equal(CurrentState.INGAME, AndroidEscape.instance.CState);
        Assert.InRange(gm.StageTime, 59f, 60f);
        Assert.InRange(gm.CurFuel, 49f, 50f);

        Hit(Player, AtPlayer("Obstacle_OBSTACLE"));
        Engine.Run(1.6f);
        // Each fail sends its own event, and the second covers only the stretch of play since
        // Continue.
        var sent = Analytics.Events.Select(e => e.data).ToArray();   // each result its own stretch, under its stage
        Assert.Equal(new[] { "Stage_9_Data", "Stage_9_Data" }, Analytics.Events.Select(e => e.name));
        Assert.InRange((float)sent[1]["PlayTime"], 0.5f, 0.6f);
        // The total play time is the sum of both stretches, checked to three decimal places.
        Assert.Equal((float)sent[0]["PlayTime"] + (float)sent[1]["PlayTime"], UserDataManager.instance._UserInfo._TotalPlayTime, 3);
        Back();                                                  // INGAME_RESULT: back to the menu
        // The clear effect stays off, because this result was a fail.
        Assert.False(gm._ClearEffect.activeSelf);
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() != null, 5f));
    }

    [Fact]
    public void ATimeOnlyStageRunsOutOfTimeAndAnOilOnlyStageOutOfOil()
    {
        // Stage 6 has no oil limit, so the oil gauge shows its blank version and the fuel never
        // drops.
        var gm = Load(GameMode.STAGE, 6);                        // score and time: the oil gauge is blank
        Assert.True(gm._PlayerInfoUI._BlkOil.activeSelf && !gm._PlayerInfoUI._OriOil.activeSelf);
        Start(gm);
        Engine.Run(59f);
        Assert.Equal((false, 50f), (gm._IsGameOver, gm.CurFuel));
        Assert.True(Engine.RunUntil(() => gm._FailPopup.gameObject.activeInHierarchy, 3f));
        Assert.Equal("시간부족", Cause());

        // The next stage is set and the scene reloaded directly, without going through a popup.
        GameInfoManager.instance._mCurStage = 3;                 // score and oil: the clock stands still
        UnityEngine.SceneManagement.SceneManager.LoadScene("NewInGame");
        gm = Next(gm);
        Assert.True(gm._PlayerInfoUI._OriOil.activeSelf && !gm._PlayerInfoUI._BlkOil.activeSelf);
        Start(gm);
        Engine.Run(49f);
        // On an oil-only stage the clock stays at 60 while the oil runs out.
        Assert.Equal((false, 60f), (gm._IsGameOver, gm.StageTime));
        Assert.True(Engine.RunUntil(() => gm._FailPopup.gameObject.activeInHierarchy, 3f));
        Assert.Equal("오일부족", Cause());
    }
}
