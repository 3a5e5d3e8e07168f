using UnityEngine;
using Xunit;
using static InGameScene;

// J17: holding the left or right half of the screen steers (as the TouchPage tutorial shows), a swipe up fires the
// booster for its level's seconds and a swipe down the slow at its level's speed factor, while its gauge lasts (the
// skill table); the camera follows and shakes on a hit.
// J18's obstacles on the player car: barrier (bursts with the booster), speed bump, oil slip.
public class DriveTests : GameTest
{
    static void Touch(float x, float y, TouchPhase phase, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.HostTouch(new Touch { position = new Vector2(x, y), phase = phase });
            Engine.Step();
        }
    }

    // half the car's way sideways, 4 ahead of it and 15 back along the view (30° down)
    static Vector3 Follow(Transform car) => car.position + new Vector3(-car.position.x * 0.5f, 7.5f, 4f - 12.990381f);

    [Fact]
    public void SteeringBoosterSlowAndTheCamera()
    {
        var gm = Load(GameMode.STAGE, 1, user => { user._BoosterLevel = 1; user._SlowLevel = 1; });
        Transform car = gm._PlayerTrans, cam = GameCamera.instance._transform;
        Start(gm);
        Engine.Run(2f);
        Assert.Equal(20f, gm.PlayerCurspeed);                    // stage 1's car speed
        // 15 frames at 0.1 a frame move the car 1.5 to the left.
        Touch(200f, 900f, TouchPhase.Stationary, 15);            // left half: sideways at 0.3 of the speed
        Assert.Equal(-1.5f, car.position.x, 0.01f);
        // 30 frames carry it 3 the other way, from -1.5 to 1.5.
        Touch(900f, 900f, TouchPhase.Stationary, 30);
        Assert.Equal(1.5f, car.position.x, 0.01f);
        Near(Follow(car), cam.position);
        Touch(900f, 900f, TouchPhase.Stationary, 60);
        // 60 more frames would go past 3, but the car stops at the edge.
        Assert.Equal(3f, car.position.x, 0.01f);                 // the road's edge

        float fired = Swipe(900f, 1500f);                        // up: booster, its gauge (1/s) past 3
        Engine.Run(1f);
        Assert.Equal(30f, gm.PlayerCurspeed);
        GameObject enemy = AtPlayer("Car_1"), barrier = AtPlayer("Obstacle_OBSTACLE");
        Hit(car.gameObject, enemy);                              // cars and barriers burst, back to the pool
        Hit(car.gameObject, barrier);
        Assert.False(enemy.activeSelf || barrier.activeSelf || gm.IsPlayerDie);
        Assert.Equal(2, Active("eff_explosion").Length);
        Assert.Equal(0, GameInfoManager.instance._TempUserInfo._CrashCnt);   // no crash with the booster
        Assert.True(Engine.RunUntil(() => !gm._IsInvincibility, 8f));
        // Precision 1 compares both values at one decimal, so a frame either way still passes.
        Assert.Equal(3.2f, Time.time - fired, 1);                // level 1's seconds
        Engine.Step();
        Assert.Equal(20f, gm.PlayerCurspeed);

        Swipe(1500f, 900f);                                      // down: slow
        Engine.Step();
        // 20 × 0.68 = 13.6.
        Assert.Equal(20f * 0.68f, gm.PlayerCurspeed);           // level 1's speed factor
        Assert.True(Engine.RunUntil(() => !gm.IsSlowly, 10f));
        // The speed is back to 20 only within a second after the slow ends.
        Engine.Run(1f);
        Assert.Equal(20f, gm.PlayerCurspeed);

        Hit(car.gameObject, AtPlayer("Obstacle_SPEEDBUMP"));    // a fifth of the speed
        // 20 / 5 = 4.
        Assert.Equal(4f, gm.PlayerCurspeed, 0.01f);
        Engine.Run(2f);

        // Set so the assertion below can show that the slip let it go.
        GameInfoManager.instance._IsBtnClick = true;
        Hit(car.gameObject, Place("Obstacle_OIL", car.position.x + 0.5f, 0f));   // oil: a slip away from it
        Assert.Equal(AI_Base.AISTATE.SLIP, gm._PlayerAI.GetCurState());
        Assert.Equal(1, GameInfoManager.instance._TempUserInfo._CrashCnt);   // the slip is a crash, the bump was not
        Assert.False(GameInfoManager.instance._IsBtnClick);     // pressed buttons let go
        Engine.Step();
        Assert.True(GameCamera.instance._shake_intansity > 0f && Vector3.Distance(Follow(car), cam.position) > 0.001f);
        Engine.Run(0.3f);
        Assert.True(GameCamera.instance._shake_intansity <= 0f);   // the shake was a moment
        // The car slipped left from the edge at 3, away from the oil placed 0.5 to its right, and
        // its body turns to -40.
        Assert.True(car.position.x < 2.5f && gm._PlayerAI._mtr.to.y == -40f);
        foreach (float x in new[] { 100f, 1000f, 100f, 1000f })  // left and right twice to get out
            Touch(x, 900f, TouchPhase.Began);
        // InGameScene.Build sets CntToRecovery to 2.
        Assert.Equal(AI_Base.AISTATE.DRIVING, gm._PlayerAI.GetCurState());

        // Set before ReplayGame so the next game reads level 5.
        UserDataManager.instance._UserInfo._BoosterLevel = 5;    // upgraded, the booster lasts 4 s
        gm.ReplayGame();
        // Next waits for a GameManager other than the old one.
        gm = Next(gm);
        Start(gm);
        // 3.5 s lets the gauge, filling at 1 a second, pass 3 again.
        Engine.Run(3.5f);
        fired = Swipe(900f, 1500f);
        Assert.True(Engine.RunUntil(() => !gm._IsInvincibility, 8f));
        Assert.Equal(4f, Time.time - fired, 1);
    }
}
