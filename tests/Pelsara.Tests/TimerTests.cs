/*
 * Checks PersistentTimer against the engine's frame clock. SaveAndLoad round-trips a timer through
 * FullSerializer JSON, and RunSeconds advances time in 0.1 s frames. The tests check that a loaded
 * timer keeps UTC times and fires once after its duration, that a paused timer waits and keeps its
 * duration, and that moving the completion time into the past completes the timer at once.
 */
using System;
using FullSerializer;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.MTF.Timers;
using UnityEngine;
using Xunit;

public class TimerTests
{
    static void RunSeconds(float seconds)
    {
        for (var t = 0f; t < seconds; t += 0.1f) Engine.RunFrame(0.1f);
    }

    static PersistentTimer SaveAndLoad(PersistentTimer timer)
    {
        var serializer = new fsSerializer();
        serializer.TrySerialize(timer, out var data).AssertSuccess();
        PersistentTimer loaded = null;
        // The data is printed as compressed JSON text and parsed back, so the timer is rebuilt
        // from text and not from the in-memory fsData.
        serializer.TryDeserialize(fsJsonParser.Parse(fsJsonPrinter.CompressedJson(data)), ref loaded).AssertSuccess();
        return loaded;
    }

    [Fact]
    public void SavedTimerKeepsItsUtcTimesAndCompletes()
    {
        TestGame.Load();
        ServiceLocator.Instance.RegisterInstance(new GameObject().AddComponent<PersistentTimerService>());
        var loaded = SaveAndLoad(new PersistentTimer(TimeSpan.FromSeconds(10)));
        var completions = 0;
        loaded.OnCompletedEvent += t => completions++;

        Assert.Equal(DateTimeKind.Utc, loaded.CompletionTime.Kind);
        Assert.Equal(10.0, loaded.Duration.TotalSeconds, 3);
        RunSeconds(5f);
        Assert.Equal(0, completions);
        // The two runs together (5 s, then 5.2 s) pass the 10 s duration by about 0.2 s. So the
        // single completion falls in the second run and none in the first.
        RunSeconds(5.2f);
        Assert.Equal(1, completions);
    }

    [Fact]
    public void PausedTimerWaitsAndKeepsItsDuration()
    {
        TestGame.Load();
        var timer = new PersistentTimer(TimeSpan.FromSeconds(10), InitialTimerState.Paused);
        var completions = 0;
        timer.OnCompletedEvent += t => completions++;

        RunSeconds(20f);
        Assert.Equal(0, completions);
        timer.Resume();
        Assert.False(timer.IsPaused);
        Assert.Equal(10.0, timer.Duration.TotalSeconds, 3);
        RunSeconds(5f);
        Assert.Equal(0, completions);
        RunSeconds(5.2f);
        Assert.Equal(1, completions);

        // A completion time moved into the past completes at once.
        var other = new PersistentTimer(TimeSpan.FromHours(1));
        other.OnCompletedEvent += t => completions++;
        other.AddSeconds(-3600);
        Assert.Equal(2, completions);
        Assert.True(other.IsFinished);
    }
}
