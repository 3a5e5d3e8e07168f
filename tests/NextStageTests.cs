using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J22: after a clear, the next-stage screen opens on the stage just cleared: the cover fades, then that
// stage's number slides out and the next one slides in.
public class NextStageTests : GameTest
{
    [Fact]
    public void StageNumberAdvancesFromTheClearedStageToTheNext()
    {
        var screen = Scenes.Root("NextStageLoad");                        // hidden in the game scene
        var mgr = screen.AddComponent<NextStageLoadMGR>();
        mgr._Coverpanel = Make<UIPanel>("Cover", screen.transform);
        mgr._NumbersObj = new List<GameObject>();
        // Stage n sits at index n - 1, so stage 3 is index 2 and stage 4 is index 3.
        for (int i = 1; i <= 35; i++)
        {
            var number = new GameObject("Stage" + i);
            number.transform.SetParent(mgr.transform, false);
            number.SetActive(false);
            mgr._NumbersObj.Add(number);
        }
        Transform cur = mgr._NumbersObj[2].transform, next = mgr._NumbersObj[3].transform;

        screen.SetActive(true);                                           // as GameManager.StartLoading opens it
        mgr.StartLoading(3, 4);
        Engine.Run(1f);
        Assert.True(cur.gameObject.activeSelf && next.gameObject.activeSelf);
        Assert.Equal(1f, mgr._Coverpanel.alpha);
        // After one second the next number waits off to the right at x = 5.
        Near(new Vector3(5f, 0f, 0f), next.localPosition);
        Engine.Run(2.1f);
        Assert.True(mgr._Coverpanel.alpha <= 0f);       // the cover has faded
        Engine.Run(3.6f);
        // By 6.7 s the cleared number has slid out to -5 and the next one sits at 0.
        Assert.InRange(cur.localPosition.x, -5f, -4.95f);
        Assert.InRange(next.localPosition.x, 0f, 0.05f);
        Assert.Equal(2, mgr._NumbersObj.FindAll(n => n.activeSelf).Count);   // no other stage number shows
    }
}
