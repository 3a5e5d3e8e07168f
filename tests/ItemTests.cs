using System.Linq;
using UnityEngine;
using Xunit;
using static InGameScene;

// J19: pick-ups add score, oil and combo, the HUD shows the numbers over the world objects; ten gears in a row start
// the fever and its gears, its score comes when it ends and its gears left on the road go back to the pool, each once;
// GameInfoManager keeps the stage's record.
public class ItemTests : GameTest
{
    static GameObject Pick(string item)
    {
        var go = AtPlayer(item);
        Hit(GameManager.instance._PlayerTrans.gameObject, go);
        return go;
    }

    static string Shown(string hud) => Active(hud).Single().GetComponent<HudObject>()._label.text;

    [Fact]
    public void PickUpsComboFeverAndTheHud()
    {
        var gm = Load(GameMode.STAGE, 10);
        var info = GameInfoManager.instance;
        Start(gm);
        Engine.Run(1f);
        var gear = Pick("Item_Gear");
        Assert.False(gear.activeSelf);                           // back to the pool
        Assert.Equal((10, 2), (gm.CurGoalScore, gm._ComboCnt));
        Assert.Equal("10", Shown("HudObject"));                  // over the gear, as the main camera sees it
        Vector3 seen = gm._MainCamera.WorldToViewportPoint(gear.transform.position);
        Near(gm._UiCamera.ViewportToWorldPoint(new Vector3(seen.x, seen.y, 0f)), Active("HudObject")[0].transform.position);
        Assert.Single(Active("eff_getitem"));
        Engine.Run(1.1f);
        Assert.Empty(Active("HudObject"));                       // faded, back to the pool
        Pick("Item_Gear");
        Assert.Equal(30, gm.CurGoalScore);                       // 20 with the combo
        Assert.Equal("x2", Shown("ComboHud"));
        var passed = AtPlayer("Item_Gear").transform.Find("Combo").gameObject;
        Engine.Step();
        Leave(gm._PlayerTrans.gameObject, passed);
        Assert.Equal((1, 0, 1), (gm._ComboCnt, gm.FeverCombo, gm._passitemcnt));   // a gear let by ends the combo

        Engine.Run(5f);
        float fuel = gm.CurFuel;
        Pick("Item_Oil");
        Assert.Equal(fuel + 5f, gm.CurFuel);
        Pick("Item_Oil");
        Assert.Equal(50f, gm.CurFuel);                           // up to the stage's 50

        // The ten gears score 10 + 20 + … + 100 = 550, which with the earlier 30 makes 580.
        for (int i = 0; i < 10; i++) Pick("Item_Gear");          // 10 + … + 100; ten in a row start the fever
        Assert.Equal(580, gm.CurGoalScore);
        Assert.True(gm._IsFever && info._IsNoOilFray);
        var fever = Active("Item_Gear").Where(g => g.GetComponent<AI_Item>()._IsFeverVer).ToArray();
        // 6 = three blocks × two fever spots each.
        Assert.Equal(6, fever.Length);                           // on the two fever spots of each block
        Hit(gm._PlayerTrans.gameObject, fever[0]);
        Hit(gm._PlayerTrans.gameObject, fever[1]);
        // Fever gears add nothing to the score while the fever lasts. What they earn is held in
        // _AccFeverScore until it ends.
        Assert.Equal((580, 10), (gm.CurGoalScore, info._AccFeverScore));
        Hit(gm._PlayerTrans.gameObject, AtPlayer("Obstacle_OIL"));   // no slip in the fever
        Assert.Equal(AI_Base.AISTATE.DRIVING, gm._PlayerAI.GetCurState());
        fuel = gm.CurFuel;
        // 4.9 s stays just short of the fever's five seconds, and the 0.2 s after it crosses the
        // end. Then 580 + the held 10 = 590.
        Engine.Run(4.9f);
        Assert.Equal(fuel, gm.CurFuel);                          // no oil used

        Engine.Run(0.2f);                                        // five seconds on, the fever score comes
        Assert.Equal((false, 590, "10"), (gm._IsFever, gm.CurGoalScore, Shown("HudObject")));
        Assert.True(Engine.RunUntil(() => !info._IsNoOilFray, 2f));
        var road = Active("Item_Gear");
        Assert.DoesNotContain(road, g => g.GetComponent<AI_Item>()._IsFeverVer);   // its gears taken back
        // Ten draws from the pool show that the gears went back only once each. A gear returned
        // twice would be drawn twice, and Distinct would then count fewer than 10.
        var pooled = Enumerable.Range(0, 10).Select(i => MapPoolManager.instance.Instantiate("Item_Gear")).ToArray();
        Assert.Equal(10, pooled.Except(road).Distinct().Count());                // each in the pool once, none on the road
        Engine.Step();
        Assert.False(gm._IsFeverSkill);
        var record = info._TempUserInfo;
        // 14 items = 12 gears picked plus 2 oils. Hit fever gears are not among them.
        Assert.Equal((10, 14, 2, 12, 3, 1), (record._Stage, record._GetItemCnt, record._GetOilCnt, record._ComboCnt, record._MaxCombo, record._FeverCnt));
    }
}
