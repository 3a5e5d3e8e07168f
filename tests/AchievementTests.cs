/*
 * The tests drive a started menu and stage through ServiceScene and Engine, sign players in with
 * the host calls of Social and GameCenterManager, and then check what reached those services
 * (Social.Achievements, Social.Scores, GameCenterManager's lists) or Engine.Log. Each test ends
 * with ServiceScene.NoExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J13: thresholds unlock the right achievement ids once; the title's buttons show them and the leaderboards.
public class AchievementTests : GameTest
{
    /// <summary>
    /// Read afresh on each use, so it follows whatever UserInfo the manager holds at that moment.
    /// </summary>
    static UserInfo User => UserDataManager.instance._UserInfo;

    [Fact]
    public void OilPickupsUnlockTheOilAchievementOfTheReachedThresholdOnce()
    {
        Social.HostSignIn("ann");
        ServiceScene.StartMenu();
        User._GetOilCnt = 8;                                   // oil picked up in earlier stages
        var game = ServiceScene.PlayStage(1);
        var car = new Collision(game._PlayerAI.GetComponent<BoxCollider>());
        // Takes an oil item from the map pool and sends it a collision with the player car's box
        // collider, so the game handles it like a real pickup.
        void PickUpOil() => MapPoolManager.instance.Instantiate("Item_Oil").SendMessage("OnCollisionEnter", car);

        PickUpOil();                                           // 9
        Assert.Empty(Social.Achievements);
        PickUpOil();                                           // 10
        Assert.Equal(new[] { GPGSIds.achievement_oil_lv1 }, Social.Achievements.Keys);
        Assert.True(User.achievement_achi_04_1);
        PickUpOil();                                           // 11: nothing new
        Assert.Single(Social.Achievements);

        User._GetOilCnt = 96;
        PickUpOil();                                           // 96 + 4 this stage = 100: straight to level 3
        // The keys are sorted so the check does not depend on the order in which the achievements
        // were unlocked.
        Assert.Equal(new[] { GPGSIds.achievement_oil_lv1, GPGSIds.achievement_oil_lv3 }, Social.Achievements.Keys.OrderBy(k => k));
        // Reaching 100 in one pickup passes two thresholds, yet the level-2 flag stays false: only
        // the highest threshold reached is unlocked.
        Assert.False(User.achievement_achi_04_2);
        // Read back from LocalDatabase, so the unlock must also have been saved, not only set in
        // memory.
        Assert.True(LocalDatabase.instance.GetUserData().achievement_achi_04_3);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void AResultReportsTheRecordToBothLeaderboardsWhileSignedIn()
    {
        ServiceScene.StartMenu();
        var game = ServiceScene.PlayStage(1);
        int first = game._MaxGoalScore;
        // Reaching the maximum goal score clears the stage; the following Engine.Step lets the
        // game handle the result.
        game.CurGoalScore = first;
        Engine.Step();
        Assert.Empty(Social.Scores);                           // signed out: nothing is sent
        Assert.Empty(GameCenterManager.ReportedScores);

        Social.HostSignIn("ann");
        GameCenterManager.HostSignIn("ann");
        game = ServiceScene.PlayStage(2);
        game.CurGoalScore = game._MaxGoalScore;
        Engine.Step();
        // The total includes stage 1's record, so a result is still counted while signed out even
        // though nothing is reported.
        Assert.Equal(first + game._MaxGoalScore, User._TotalScore);
        Assert.Equal(User._TotalScore, Social.Scores["stage"]);
        Assert.Equal(User._TotalScore, GameCenterManager.ReportedScores.Single(s => s.LeaderboardId == "stage").LongScore);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void TitleButtonsSignInFirstThenShowLeaderboardsAndAchievements()
    {
        var menu = ServiceScene.StartMenu();
        var title = menu.UIPages[0].GetComponent<MainTitle>();
        ServiceScene.Tap(title._GoogleLeaderBtn);              // signed out: the menu signs in first
        // No one is signed in during this second, so the sign-in the tap started stays unanswered;
        // HostSignIn answers it and one more frame opens the leaderboards.
        Engine.Run(1f);
        Assert.DoesNotContain("Play Games: leaderboards shown", Engine.Log);
        Social.HostSignIn("ann");
        Engine.Step();
        Assert.Contains("Play Games: leaderboards shown", Engine.Log);
        ServiceScene.Tap(title._GoogleAchiBtn);
        Assert.Contains("Play Games: achievements shown", Engine.Log);

        GameCenterManager.HostSignIn("ann");                   // the iOS twin
        var agc = AGCManager.instance;
        // InitializeAGC runs before the achievement and score calls that follow it.
        agc.InitializeAGC();
        agc.SetAchievements("drivemaster_I");
        agc.SetLeaderBoard(1200, "stage");
        // Progress 100 means the achievement was reported as fully earned.
        Assert.Equal(100f, GameCenterManager.Achievements.Single(a => a.Id == "drivemaster_I").Progress);
        Assert.Equal(1200, GameCenterManager.ReportedScores.Single(s => s.LeaderboardId == "stage").LongScore);
        ServiceScene.NoExceptions();
    }
}
