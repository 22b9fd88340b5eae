/*
 * Drives SequenceController coroutines on a one-second timeline through the test engine's frame
 * loop. Each test checks when the wait ends, what state the director is left in, and how often the
 * binder is prepared and cleared. Create puts the director, the timeline and both components on
 * one GameObject. Run starts the routine on a separate host object and advances it in fixed
 * 0.1-second frames.
 */
using System.Collections;
using Pelsara.MTF.Timelines;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

public class SequenceTests
{
    /// <summary>
    /// Counts PreparePlay and ClearBinding calls so the tests can check that each happens exactly
    /// once.
    /// </summary>
    public class Binder : MonoBehaviour, ISequenceBinder
    {
        public int Prepared, Cleared;
        public void TestInEditor() { }
        public void PreparePlay() => Prepared++;
        public void ClearBinding() => Cleared++;
    }

    public class Runner : MonoBehaviour { }

    static (SequenceController, Binder) Create(DirectorWrapMode wrapMode)
    {
        var go = new GameObject("Sequence");
        var director = go.AddComponent<PlayableDirector>();
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.fixedDuration = 1d;
        director.playableAsset = timeline;
        director.extrapolationMode = wrapMode;
        return (go.AddComponent<SequenceController>(), go.AddComponent<Binder>());
    }

    /// <summary>
    /// Returns a one-element array rather than a bool so the caller sees done change during frames
    /// it runs later; a bool would be a copy taken when Run returns.
    /// </summary>
    static bool[] Run(IEnumerator routine, int frames)
    {
        var done = new bool[1];
        IEnumerator Wrap() { yield return routine; done[0] = true; }
        new GameObject("Runner").AddComponent<Runner>().StartCoroutine(Wrap());
        for (var i = 0; i < frames; i++) Engine.RunFrame(0.1f);
        return done;
    }

    [Fact]
    public void PlayAndWaitForBindsPlaysToTheEndAndClearReleases()
    {
        Engine.Reset();
        var (sequence, binder) = Create(DirectorWrapMode.None);

        // Five 0.1 s frames reach 0.5 s of the 1 s timeline, so the wait is still open.
        var done = Run(sequence.PlayAndWaitFor(false), 5);
        Assert.False(done[0]);
        Assert.Equal(1, binder.Prepared);
        // Together with the next frame this brings the total to 1.1 s, past the end, so with wrap
        // mode None the wait completes.
        Engine.RunFrame(0.5f);
        Engine.RunFrame(0.1f);
        Assert.True(done[0]);
        Assert.Equal(PlayState.Paused, sequence.PlayableDirector.state);

        sequence.Clear();
        Assert.Equal(1, binder.Cleared);
    }

    [Fact]
    public void HeldSequenceEndsTheWaitOnlyUntilEndTime()
    {
        Engine.Reset();
        var (held, _) = Create(DirectorWrapMode.Hold);
        // With Hold, the director keeps playing past the end: 15 frames give 1.5 s, yet the wait
        // with false has not finished, while the same wait with true does.
        Assert.False(Run(held.PlayAndWaitFor(false), 15)[0]);
        Assert.Equal(PlayState.Playing, held.PlayableDirector.state);

        var (other, _) = Create(DirectorWrapMode.Hold);
        Assert.True(Run(other.PlayAndWaitFor(true), 15)[0]);
    }
}
