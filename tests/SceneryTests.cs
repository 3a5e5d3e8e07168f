using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J25: scenery moves or places its objects frame by frame as its code says.
public class SceneryTests : GameTest
{
    [Fact]
    public void SceneryMovesFrameByFrame()
    {
        var earth = Make<MainEarth>("Earth");
        var bobber = Make<TestUpDown>("Bobber");
        var curve = Make<BezierCurve>("Curve");
        curve.transform.position = new Vector3(0, 0, 10);
        curve.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Four control points make one cubic curve, in the curve object's local space.
        curve.points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0), new Vector3(3, 1, 0) };

        Engine.Run(0.4f);
        Assert.InRange(bobber.transform.position.y, 0.035f, 0.041f);   // up for the first 0.4 s
        Engine.Run(0.8f);
        Assert.InRange(bobber.transform.position.y, -0.045f, -0.035f); // then down for 0.8 s
        // The run totals 0.4 + 0.8 = 1.2 s, and at 10°/s that is 12°.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, earth.transform.rotation), 11.9f, 12.1f); // 10°/s
        Assert.True((earth.transform.rotation * Vector3.up).z < 0f);   // about -x

        // the curve's points and directions are in the curve object's space
        Near(new Vector3(0, 0, 10), curve.GetPoint(0f));
        // The end point (3,1,0), turned 90° about y, becomes (0,1,-3). Adding the position
        // (0,0,10) gives (0,1,7).
        Near(new Vector3(0, 1, 7), curve.GetPoint(1f));
        // The start direction is along p1 - p0, local +x, which the rotation maps to -z.
        // Directions are not offset by the position.
        Near(new Vector3(0, 0, -1), curve.GetDirection(0f));
        // The static Bezier works in local space. At t = 0.5 the weights are 1/8, 3/8, 3/8, 1/8,
        // so x = (0+3+6+3)/8 = 1.5 and y = (0+0+3+1)/8 = 0.5.
        Near(new Vector3(1.5f, 0.5f, 0f), Bezier.GetPoint(curve.points[0], curve.points[1], curve.points[2], curve.points[3], 0.5f));

        // the decorator spreads copies of its items evenly along a two-curve spline, facing along it
        var spline = Make<BezierSpline>("Spline");
        spline.transform.position = new Vector3(0, 0, 10);
        // Seven points make two cubic curves that share the fourth point, (3,0,0).
        spline.points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0),
                                new Vector3(3, 0, 1), new Vector3(3, 0, 2), new Vector3(3, 0, 3) };
        var road = new GameObject("Road");
        // Inactive while its fields are set, so the decorator's setup runs only on activation,
        // with spline, items and frequency in place.
        road.SetActive(false);
        var decorator = road.AddComponent<SplineDecorator>();
        decorator.spline = spline;
        // Frequency 1 with three items gives three copies, placed at 0, 0.5 and 1 of the spline.
        decorator.frequency = 1;
        decorator.lookForward = true;
        decorator.items = new[] { new GameObject("Tree").transform, new GameObject("Lamp").transform, new GameObject("Sign").transform };
        road.SetActive(true);

        Assert.Equal(3, road.transform.childCount);
        Near(new Vector3(0, 0, 10), road.transform.GetChild(0).position);   // start of the first curve
        Near(new Vector3(3, 0, 10), road.transform.GetChild(1).position);   // where the curves meet
        Near(new Vector3(3, 0, 13), road.transform.GetChild(2).position);   // end of the second curve
        // lookForward: the first copy faces the first curve's start direction, +x. The copy at the
        // join faces the second curve's, +z.
        Near(Vector3.right, road.transform.GetChild(0).forward);
        Near(Vector3.forward, road.transform.GetChild(1).forward);
        // Copies keep the items' order, and each is named after its item plus "(Clone)".
        Assert.Equal("Lamp(Clone)", road.transform.GetChild(1).name);

        // the trail's points follow its object, each lagging behind the one before
        var trailObj = Scenes.Root("Trail");
        var line = trailObj.AddComponent<LineRenderer>();
        var trail = trailObj.AddComponent<ManualTrail>();
        trail.trailResolution = 3;
        trail.offset = 0.5f;
        trail.lagTime = 0.1f;
        trail.localDirectionToUse = ManualTrail.LocalDirections.ZAxis;   // the points lag along its forward
        trailObj.SetActive(true);
        Engine.Step();
        // Point 2 lies 2 × offset 0.5 = 1 along the object's forward.
        Near(new Vector3(0, 0, 1), line.GetPosition(2));
        trailObj.transform.position = new Vector3(2, 0, 0);
        Engine.Step();
        Near(new Vector3(2, 0, 0), line.GetPosition(0));
        // The head jumps to the new position at once, while point 1 is still on its way.
        Assert.InRange(line.GetPosition(1).x, 0.01f, 1f);
        Engine.Run(2f);
        // Two seconds is far past the 0.1 s lag, so every point has caught up to the moved object.
        Near(new Vector3(2, 0, 1), line.GetPosition(2));

        // the render queue changer only works in the editor: in play it removes itself
        var changer = Make<LV0_RQChanger>("Sky");
        var sky = changer._meshRender = changer.gameObject.AddComponent<MeshRenderer>();
        changer._renderQueue = 3100;
        Engine.Step();
        // A destroyed Unity object compares equal to null through its == operator. Assert.Null
        // would test the C# reference instead.
        Assert.True(changer == null);
        // The 3100 is never applied. 2000 is Unity's default Geometry queue.
        Assert.Equal(2000, sky.material.renderQueue);

        // a drag over the garage car's touch area turns the car; pressing shows its headlights
        MonoSingleton<UserDataManager>.instance._UserInfo = new UserInfo();
        var touchArea = Make<GCarController>("GCarMainTex");
        var car = Scenes.Root("Car").AddComponent<Testrotation>();
        Scenes.Fill(car);
        car._LeftHeadLight.AddComponent<LensFlare>();
        car._RightHeadLight.AddComponent<LensFlare>();
        foreach (var f in typeof(Testrotation).GetFields().Where(f => f.FieldType == typeof(List<GameObject>)))
            f.SetValue(car, new List<GameObject>());
        car.gameObject.SetActive(true);
        Engine.Step();
        touchArea.SendMessage("OnPress", true);
        // A drag of -20 turns the car by +10°: half a degree per unit, in the opposite sign.
        touchArea.SendMessage("OnDrag", new Vector2(-20f, 0f));
        Assert.InRange(car.transform.localEulerAngles.y, 9.9f, 10.1f);
        Assert.True(car._LeftHeadLight.activeSelf && car._RightHeadLight.activeSelf);
        touchArea.SendMessage("OnPress", false);
        Assert.False(car._LeftHeadLight.activeSelf);
    }

    static GameObject CloudPrefab(string name)
    {
        var prefab = Engine.NewPrefab("Prefabs/Cloud/" + name);
        prefab.tag = "Cloud";
        prefab.AddComponent<Cloud>()._Mrenderer = prefab.AddComponent<MeshRenderer>();
        return prefab;
    }

    [Fact]
    public void CloudsDriftLeftAndBackAndReturnToThePool()
    {
        Scenes.Install();
        // Main is loaded first so its managers already exist when NewInGame loads.
        SceneManager.LoadScene("Main");                  // the menu's managers, kept across scenes
        Engine.Step();
        SceneManager.LoadScene("NewInGame");
        Engine.Step();
        // the little of the in-game scene a cloud reads: the game mode, the game manager's state, the player's speed
        GameInfoManager.instance._GameMode = GameMode.STAGE;
        var game = Scenes.Root("GameManager").AddComponent<GameManager>();
        game.enabled = false;                            // no stage is played here
        game._PlayerAI = Scenes.Root("Player").AddComponent<AI_Player>();
        game._PlayerAI.currentSpeed = 20f;
        game._IsGamePlaying = true;
        game.gameObject.SetActive(true);
        var pool = Scenes.Root("MapPoolManager").AddComponent<MapPoolManager>();
        foreach (var f in typeof(MapPoolManager).GetFields())
            f.SetValue(pool, f.FieldType == typeof(int[]) ? new int[0] : (object)new GameObject[0]);
        pool._CloudList = new[] { CloudPrefab("Cloud_1"), CloudPrefab("Cloud_2") };
        pool._CloudNum = new[] { 1, 1 };
        pool.gameObject.SetActive(true);
        var manager = Make<CloudManager>("CloudManager");

        Engine.Step();
        var cloud = Object.FindObjectsOfType<Cloud>().Single();
        Vector3 start = cloud.transform.position;
        Assert.Equal(3f, start.y);
        Assert.InRange(start.x, -5.1f, 10f);
        Assert.InRange(start.z, 14.6f, 30f);
        Assert.Equal(4000, cloud._Mrenderer.material.renderQueue);
        // 150 / 255 ≈ 0.588.
        Assert.InRange(cloud._Mrenderer.material.color.a, 0.58f, 0.59f);       // 150 of 255 below stage 30
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly, cloud._Mrenderer.shadowCastingMode);

        Engine.Run(0.5f);
        Vector3 moved = cloud.transform.position - start;
        // The player's speed is 20, and 20 × 0.5 s = 10 units back.
        Assert.InRange(moved.z, -10.1f, -9.9f);          // back at the player's speed
        // 0.3 to 1.5 a second over 0.5 s is 0.15 to 0.75, with a little slack either side.
        Assert.InRange(moved.x, -0.76f, -0.14f);         // left at its own 0.3 to 1.5 a second
        game._IsGameStop = true;
        start = cloud.transform.position;
        Engine.Run(0.2f);
        Assert.Equal(start, cloud.transform.position);   // stopped with the game
        game._IsGameStop = false;

        Assert.True(Engine.RunUntil(() => !cloud.gameObject.activeSelf, 3f));  // behind the player: back to the pool
        Engine.Step();
        var next = Object.FindObjectsOfType<Cloud>().Single();                  // and a new one ahead
        Assert.Equal(1, manager._ExistentCloudCnt);
        Assert.InRange(next.transform.position.z, 14.6f, 30f);
    }

    [Fact]
    public void TitleAndButtonsScaleByTheirTweens()
    {
        var title = Make<TitleObj>("Title");
        var shadow = Make<MeshRenderer>("Shadow", title.transform);
        title._mMeshrenderer = new List<MeshRenderer> { shadow };
        title._mObjTrans = new List<Transform> { shadow.transform };
        Engine.Step();

        title.OnTweenScale();                            // 1 -> 2 in 0.1 s
        Engine.Run(0.05f);
        // 1 → 2 over 0.1 s is about 1.5 at 0.05 s.
        Assert.InRange(title.transform.localScale.x, 1.3f, 1.7f);
        Engine.Run(0.1f);
        Near(new Vector3(2f, 2f, 2f), title.transform.localScale);
        title.OffTweenScale();
        Engine.Run(0.15f);
        Near(Vector3.one, title.transform.localScale);

        title.OnStartingAnimation();                     // the shadow darkens and flattens
        Engine.Run(1f);
        Assert.InRange(shadow.material.color.a, 0.15f, 0.25f);
        Assert.InRange(shadow.transform.localScale.z, 1f, 2f);
        // Exact: x is set, not tweened.
        Assert.Equal(140f, shadow.transform.localScale.x);
        title.OffStartingAnimation();                    // and stops there
        var alpha = shadow.material.color.a;
        Engine.Run(1f);
        Assert.Equal(alpha, shadow.material.color.a);

        // the button swells along its curve (x2 at 0.35 s), rests, then plays again after 1 to 4 s
        var looping = Make<RandomLoopingScale>("Button");
        Engine.Run(0.35f);
        var tween = looping.GetComponent<TweenScale>();
        Assert.InRange(looping.transform.localScale.x, 1.19f, 1.21f);
        Engine.Run(0.7f);
        Assert.False(tween.enabled);
        Near(new Vector3(1.1f, 1.1f, 1.1f), looping.transform.localScale);
        // 4.1 s gives slack over the longest 4 s rest.
        Assert.True(Engine.RunUntil(() => tween.enabled, 4.1f));
    }
}
