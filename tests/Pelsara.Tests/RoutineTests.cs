/*
 * Checks Routine, which steps IEnumerators on Engine frames. Start runs the body at once up to the
 * first yield; null waits a frame, WaitForSeconds waits for accumulated frame time, and a yielded
 * enumerator runs nested before its parent resumes. Stopping a routine or disabling its owner ends
 * it and releases whatever waits on it, whether a WaitForRoutines or a plain coroutine. The wait
 * helpers fire their callbacks after a time or a number of frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Routines;
using UnityEngine;
using Xunit;

public class RoutineTests
{
    public class Owner : MonoBehaviour { }

    static IEnumerator Steps(List<int> log)
    {
        log.Add(1);
        yield return null;
        log.Add(2);
        yield return new WaitForSeconds(0.5f);
        log.Add(3);
        yield return Nested(log);
        log.Add(5);
    }

    static IEnumerator Nested(List<int> log)
    {
        yield return null;
        log.Add(4);
    }

    static IEnumerator Forever(Action tick)
    {
        while (true)
        {
            tick();
            yield return null;
        }
    }

    static IEnumerator WaitFor(object instruction, Action done)
    {
        yield return instruction;
        done();
    }

    [Fact]
    public void RoutineRunsByFramesAndTimedWaits()
    {
        Engine.Reset();
        var log = new List<int>();
        var routine = Routine.Start(Steps(log));
        // Start has already run the body up to its first yield, before any frame.
        Assert.Equal(new[] { 1 }, log);
        Engine.RunFrame(0.1f);
        Assert.Equal(new[] { 1, 2 }, log);
        // 0.3 s is short of the 0.5 s wait; the next 0.3 s brings the total to 0.6 s and the
        // routine resumes.
        Engine.RunFrame(0.3f);
        Assert.Equal(2, log.Count);
        Engine.RunFrame(0.3f);
        Assert.Equal(new[] { 1, 2, 3 }, log);
        Assert.True(routine.Running);
        Engine.RunFrame(0.1f);
        // Nested was entered in the previous frame up to its first yield. In this frame it
        // finishes and the parent resumes in the same frame, so 4 and 5 arrive together.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, log);
        Assert.True(routine.Ended);
        Assert.False(routine.Stopped);
    }

    [Fact]
    public void StopOrLostOwnerEndsRoutineAndReleasesWaiters()
    {
        Engine.Reset();
        int ticks = 0, ownedTicks = 0;
        bool released = false, coroutineReleased = false;
        var routine = Routine.Start(Forever(() => ticks++));
        var owner = new GameObject("owner").AddComponent<Owner>();
        var owned = Routine.Start(Forever(() => ownedTicks++), owner);
        Routine.Start(WaitFor(new WaitForRoutines(new[] { routine, owned }), () => released = true));
        owner.StartCoroutine(WaitFor(routine, () => coroutineReleased = true));
        Engine.RunFrame();
        routine.Stop();
        owner.enabled = false;
        Engine.RunFrame();
        Engine.RunFrame();
        // Each routine ticked once at Start and once in the first frame; the stop and the disabled
        // owner keep the next two frames from ticking.
        Assert.Equal(2, ticks);
        Assert.Equal(2, ownedTicks);
        Assert.True(routine.Stopped);
        Assert.True(owned.Ended);
        Assert.True(released);
        Assert.True(coroutineReleased);
    }

    [Fact]
    public void WaitHelpersCallBackAfterTimeOrFrames()
    {
        Engine.Reset();
        var calls = new List<string>();
        Routine.WaitForSeconds(0.5f, () => calls.Add("seconds"));
        Routine.WaitForNumberOfFrames(2, () => calls.Add("frames"));
        Engine.RunFrame(0.2f);
        Assert.Empty(calls);
        Engine.RunFrame(0.2f);
        Assert.Equal(new[] { "frames" }, calls);
        // The frame callback fires on the second frame at 0.4 s. The seconds callback fires on the
        // third at 0.6 s, the first frame to reach 0.5 s.
        Engine.RunFrame(0.2f);
        Assert.Equal(new[] { "frames", "seconds" }, calls);
    }
}
