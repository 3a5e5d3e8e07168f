/*
 * Plays stages through ServiceScene and checks the single analytics event each stage end sends: a
 * fail from running out of oil on stage 3, then a clear on stage 2 followed by a destruction on
 * stage 3 in the same run, which are told apart by their IsClear and CauseFail values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

// J14: a stage's end sends one "Stage_N_Data" event with the stage record and the cause of failure.
public class StageAnalyticsTests : GameTest
{
    [Fact]
    public void RunningOutOfOilSendsStageDataWithTheCause()
    {
        ServiceScene.StartMenu();
        var game = ServiceScene.PlayStage(3);    // score and oil
        // 65 s leaves room past the 50 s that stage 3's oil lasts.
        Assert.True(Engine.RunUntil(() => game._FailPopup.gameObject.activeInHierarchy, 65f));

        // Assert.Single also proves that nothing was sent before the stage ended.
        var sent = Assert.Single(Analytics.Events);
        Assert.Equal("Stage_3_Data", sent.name);
        Assert.Equal("오일부족", sent.data["CauseFail"]);
        Assert.Equal(false, sent.data["IsClear"]);
        // The ±0.1 s window allows for the engine's step granularity around the 50 s of oil.
        Assert.InRange((float)sent.data["PlayTime"], 49.9f, 50.1f);
        Assert.Equal(50, sent.data["ConsumeOil"]);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void AClearAndACrashAreToldApart()
    {
        ServiceScene.StartMenu();
        var game = ServiceScene.PlayStage(2);
        // Raising the score to the goal makes the next step end stage 2 as a clear.
        game.CurGoalScore = game._MaxGoalScore;
        Engine.Step();
        // Analytics.Events keeps accumulating across both loads, so the order check below sees the
        // clear first and the crash second.
        game = ServiceScene.PlayStage(3);
        game._PlayerAI.ChangeState(AI_Base.AISTATE.DESTORY);
        Engine.Step();

        Assert.Equal(new[] { "Stage_2_Data", "Stage_3_Data" }, Analytics.Events.Select(e => e.name));
        Assert.Equal(new object[] { true, "클리어" }, new[] { Analytics.Events[0].data["IsClear"], Analytics.Events[0].data["CauseFail"] });
        Assert.Equal(new object[] { false, "폭파" }, new[] { Analytics.Events[1].data["IsClear"], Analytics.Events[1].data["CauseFail"] });
        ServiceScene.NoExceptions();
    }
}
