using System.Collections.Generic;
using UnityEngine;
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
        curve.points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0), new Vector3(3, 1, 0) };

        Engine.Run(0.4f);
        Assert.InRange(bobber.transform.position.y, 0.035f, 0.041f);   // up for the first 0.4 s
        Engine.Run(0.8f);
        Assert.InRange(bobber.transform.position.y, -0.045f, -0.035f); // then down for 0.8 s
        Assert.InRange(Quaternion.Angle(Quaternion.identity, earth.transform.rotation), 11.9f, 12.1f); // 10°/s
        Assert.True((earth.transform.rotation * Vector3.up).z < 0f);   // about -x

        // the curve's points and directions are in the curve object's space
        Near(new Vector3(0, 0, 10), curve.GetPoint(0f));
        Near(new Vector3(0, 1, 7), curve.GetPoint(1f));
        Near(new Vector3(0, 0, -1), curve.GetDirection(0f));
        Near(new Vector3(1.5f, 0.5f, 0f), Bezier.GetPoint(curve.points[0], curve.points[1], curve.points[2], curve.points[3], 0.5f));

        // the decorator spreads copies of its items evenly along a two-curve spline, facing along it
        var spline = Make<BezierSpline>("Spline");
        spline.transform.position = new Vector3(0, 0, 10);
        spline.points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0),
                                new Vector3(3, 0, 1), new Vector3(3, 0, 2), new Vector3(3, 0, 3) };
        var road = new GameObject("Road");
        road.SetActive(false);
        var decorator = road.AddComponent<SplineDecorator>();
        decorator.spline = spline;
        decorator.frequency = 1;
        decorator.lookForward = true;
        decorator.items = new[] { new GameObject("Tree").transform, new GameObject("Lamp").transform, new GameObject("Sign").transform };
        road.SetActive(true);

        Assert.Equal(3, road.transform.childCount);
        Near(new Vector3(0, 0, 10), road.transform.GetChild(0).position);   // start of the first curve
        Near(new Vector3(3, 0, 10), road.transform.GetChild(1).position);   // where the curves meet
        Near(new Vector3(3, 0, 13), road.transform.GetChild(2).position);   // end of the second curve
        Near(Vector3.right, road.transform.GetChild(0).forward);
        Near(Vector3.forward, road.transform.GetChild(1).forward);
        Assert.Equal("Lamp(Clone)", road.transform.GetChild(1).name);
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
        Assert.Equal(140f, shadow.transform.localScale.x);

        // the button swells along its curve (x2 at 0.35 s), rests, then plays again after 1 to 4 s
        var looping = Make<RandomLoopingScale>("Button");
        Engine.Run(0.35f);
        var tween = looping.GetComponent<TweenScale>();
        Assert.InRange(looping.transform.localScale.x, 1.19f, 1.21f);
        Engine.Run(0.7f);
        Assert.False(tween.enabled);
        Near(new Vector3(1.1f, 1.1f, 1.1f), looping.transform.localScale);
        Assert.True(Engine.RunUntil(() => tween.enabled, 4.1f));
    }
}
