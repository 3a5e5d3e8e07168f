using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J22: the cover fades, then the current stage number slides out and the next one slides in.
public class NextStageTests : GameTest
{
    [Fact]
    public void StageNumberAdvancesToTheNextStage()
    {
        var mgr = Make<NextStageLoadMGR>("NextStageLoad");
        mgr._Coverpanel = Make<UIPanel>("Cover", mgr.transform);
        mgr._NumbersObj = new List<GameObject>();
        for (int i = 1; i <= 35; i++)
        {
            var number = new GameObject("Stage" + i);
            number.transform.SetParent(mgr.transform, false);
            number.SetActive(false);
            mgr._NumbersObj.Add(number);
        }
        Transform cur = mgr._NumbersObj[33].transform, next = mgr._NumbersObj[34].transform;

        Engine.Run(1f);
        Assert.True(cur.gameObject.activeSelf && next.gameObject.activeSelf);
        Assert.Equal(1f, mgr._Coverpanel.alpha);
        Near(new Vector3(5f, 0f, 0f), next.localPosition);
        Engine.Run(2.1f);
        Assert.True(mgr._Coverpanel.alpha <= 0f);       // the cover has faded
        Engine.Run(3.6f);
        Assert.InRange(cur.localPosition.x, -5f, -4.95f);
        Assert.InRange(next.localPosition.x, 0f, 0.05f);
    }
}
