/*
 * The test starts Ticker coroutines through CoroutineMgr and learns which of them ran from the
 * names they add to _ticks each frame. This shows the default run kind stopping the running
 * coroutine of a kind, and WAIT queueing a coroutine behind the running one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J26: the coroutine queue.
public class CoroutineMgrTests : GameTest
{
    readonly List<string> _ticks = new List<string>();

    /// <summary>
    /// Adds name to _ticks once a frame for the given number of frames; self is called only at the
    /// end, so it can return the CoroutineInfo that RunCoroutine gave back after this coroutine was
    /// started.
    /// </summary>
    IEnumerator Ticker(string name, int frames, System.Func<CoroutineInfo> self = null)
    {
        for (int i = 0; i < frames; i++)
        {
            _ticks.Add(name);
            yield return null;
        }
        if (self != null) CoroutineMgr.instance.resultCoroutine(self());   // reports that it is done
    }

    [Fact]
    public void RemoveReplacesTheRunningOneAndWaitQueuesBehindIt()
    {
        var mgr = CoroutineMgr.instance;
        var kind = CoroutineMgr.KIND.co_UIDraggablePanel2_Smooth;

        mgr.RunCoroutine(kind, Ticker("old", 100));
        Engine.Run(0.1f);
        mgr.RunCoroutine(kind, Ticker("new", 100));          // REMOVE: "old" stops, "new" runs
        _ticks.Clear();
        Engine.Run(0.1f);
        Assert.DoesNotContain("old", _ticks);
        Assert.Contains("new", _ticks);
        Assert.True(mgr.removeCoroutine(kind));              // stops and forgets them all
        _ticks.Clear();
        Engine.Run(0.1f);
        Assert.Empty(_ticks);

        var alpha = CoroutineMgr.KIND.co_UIDraggablePanel2_Alpha;
        CoroutineInfo first = null;
        // first is declared before the call so that the lambda captures the variable; the lambda
        // reads it only after three frames, by which time RunCoroutine has assigned it.
        first = mgr.RunCoroutine(alpha, Ticker("first", 3, () => first), CoroutineMgr.RUN_KIND.WAIT);
        mgr.RunCoroutine(alpha, Ticker("second", 3), CoroutineMgr.RUN_KIND.WAIT);
        Assert.Equal(2, mgr.GetRemainCountOrRemove(alpha));
        Engine.Run(0.2f);
        Assert.Equal(new[] { "first", "first", "first", "second", "second", "second" }, _ticks);
        // One remains because "second" was started without self, so it never reports that it is
        // done.
        Assert.Equal(1, mgr.GetRemainCountOrRemove(alpha));
    }
}
