using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static InGameScene;

// J18: road blocks, cars, items and obstacles come from MapPoolManager and go back behind the player; enemies drive,
// go for what their foresight sees, keep their ways near the player, crash and burst (the obstacles' acts on the
// player car are in DriveTests).
public class TrafficTests : GameTest
{
    static GameObject[] Traffic() =>
        new[] { "Item_Gear", "Item_Oil", "Obstacle_OIL", "Obstacle_OBSTACLE", "Obstacle_SPEEDBUMP", "Car_1" }.SelectMany(Active).ToArray();

    [Fact]
    public void BlocksAndTrafficComeFromThePoolsAndGoBackBehindThePlayer()
    {
        Random.InitState(3);
        var gm = Load(GameMode.STAGE, 1);
        var blocks = Active("Map_1");
        Assert.Equal(new[] { 40f, 80f, 120f }, blocks.Select(b => b.transform.position.z).OrderBy(z => z));
        var traffic = Traffic();
        Assert.Equal(9, traffic.Length);                         // on each block's three spots, one a lane
        Assert.Equal(new[] { -2f, 0f, 2f }, traffic.Select(t => t.transform.position.x).Distinct().OrderBy(x => x));
        var first = traffic.OrderBy(t => t.transform.position.z).First();

        Start(gm);
        Assert.True(Engine.RunUntil(() => !first.activeSelf, 6f));   // back to its pool 5 behind the player
        Assert.InRange(first.transform.position.z, -6f, -5f);
        var ways = new HashSet<AI_Enemy.PassiveType>();          // 120 more of road; the cars' ways from the table
        Engine.RunUntil(() => { foreach (var c in Active("Car_1")) ways.Add(c.GetComponentInChildren<CPassive>()._passivetype); return false; }, 6f);
        Assert.Contains(ways, w => w != AI_Enemy.PassiveType.NONE);
        Assert.Null(GameObject.Find("MAP_DEFULT"));              // the first piece of road is left for good
        var now = Active("Map_1");
        Assert.Equal(3, now.Length);
        Assert.All(now, b => Assert.Contains(b, blocks));        // the same three blocks came back ahead
        Assert.All(Traffic(), t => Assert.True(t.transform.position.z > -6f));   // nothing kept behind
        Assert.Contains(Traffic(), t => t.transform.position.z > 40f);            // more placed ahead
    }

    [Fact]
    public void EnemiesDriveGoForWhatTheySeeKeepTheirWaysCrashAndBurst()
    {
        var gm = Load(GameMode.STAGE, 1);
        var player = gm._PlayerTrans.gameObject;
        Start(gm);
        Engine.Run(2f);
        var enemy = Place("Car_1", 0f, 80f).GetComponent<AI_Enemy>();
        Engine.Run(0.5f);
        float z = enemy.Trans.position.z;
        Engine.Run(1f);
        Assert.Equal(z - 18f, enemy.Trans.position.z, 0.1f);    // 2 ahead a second on a road going by at 20

        var gear = Place("Item_Gear", -2f, enemy.Trans.position.z + 3f);
        var sight = enemy.transform.Find("Foresight").gameObject;
        Hit(sight, gear);                                        // it goes for the gear it saw
        Engine.Run(0.5f);
        Assert.Equal(-1.35f, enemy.Trans.position.x, 0.05f);
        Leave(sight, gear);
        Hit(enemy.gameObject, gear);                             // and eats it
        Assert.False(gear.activeSelf);
        Assert.Single(Active("eff4_enemyeat"));

        enemy.SetPassive(AI_Enemy.PassiveType.AVOIDER);          // as the road gives it
        float x = enemy.Trans.position.x;
        Hit(player, enemy.transform.Find("Passive").gameObject);
        Engine.Run(0.5f);
        Assert.True(enemy.Trans.position.x < x - 1f);            // the player near, it keeps away
        Engine.Run(0.6f);
        Assert.Equal(AI_Enemy.PassiveType.NONE, enemy._PType);   // for a second

        Hit(enemy.gameObject, Place("Obstacle_OBSTACLE", enemy.Trans.position.x, enemy.Trans.position.z));
        Assert.False(enemy.gameObject.activeSelf);               // burst on a barrier, back to the pool
        Assert.Single(Active("eff_explosion"));

        var other = Place("Car_1", 0.5f, 0f).transform;
        Engine.Run(0.2f);
        Hit(player, other.gameObject);                           // the player runs into it: knocked aside, the player bursts
        Engine.Step();
        Assert.Equal(30f, other.eulerAngles.y, 0.1f);
        Assert.True(gm.IsPlayerDie);
        Engine.Run(0.3f);
        Assert.Equal(0f, other.eulerAngles.y, 0.1f);             // and drives on
    }
}
