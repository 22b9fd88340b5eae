/*
 * Covers three framework pieces: loading in dependency order with a listener that can veto
 * unloads, pooled audio playback looked up by an AudioKey, and timers that skip paused time. Scene
 * objects are wired through TestGame.Set, which assigns the named member and returns the same
 * object, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Time;
using UnityEngine;
using Xunit;
using static TestGame;

public class FrameworkMiscTests
{
    /// <summary>
    /// Writes every load and unload into a log shared by all instances, so the order across objects
    /// can be asserted.
    /// </summary>
    class Loadable : ILoadableWithDependencies
    {
        public readonly List<string> Log;
        public readonly string Name;
        public Loadable(string name, List<string> log, params ILoadable[] dependencies) { Name = name; Log = log; LoadingDependencies = dependencies; }
        public ILoadable[] LoadingDependencies { get; }
        public bool IsLoaded { get; private set; }
        public void Load() { IsLoaded = true; Log.Add("load " + Name); }
        public void Unload() { IsLoaded = false; Log.Add("unload " + Name); }
    }

    [Fact]
    public void LoaderLoadsDependenciesFirstAndKeepsWhatAListenerHolds()
    {
        var log = new List<string>();
        var texture = new Loadable("texture", log);
        // The window depends on the texture and on a null entry. The expected log shows the null
        // is passed over without any load.
        var window = new Loadable("window", log, texture, null);
        // The check returns false only for the texture, so unloading the texture is refused while
        // this handler is subscribed.
        CanUnloadCheckDelegate keepTexture = loadable => loadable != texture;
        Loader.OnCanUnloadCheckEvent += keepTexture;
        try
        {
            // Expected order: the texture loads before the window, then the window unloads. The
            // texture's own unload is vetoed, so it stays loaded.
            Loader.Load(window);
            window.LoadInstantly();
            window.UnloadInstantly();
            texture.UnloadInstantly();
            Assert.Equal(new[] { "load texture", "load window", "unload window" }, log);
            Assert.True(texture.IsLoaded);
        }
        finally
        {
            // Unsubscribed in finally, so a failed assert does not leave the veto on the static
            // event for other tests.
            Loader.OnCanUnloadCheckEvent -= keepTexture;
        }
        // With the veto removed, the same texture now unloads.
        Loader.Unload(texture);
        Assert.False(texture.IsLoaded);
    }

    [Fact]
    public void AudioKeyPlaysOnThePoolUntilTheClipEnds()
    {
        TestGame.Load();
        // Created through the non-public constructor. Its 0.5 s length decides when the pooled
        // player becomes free again.
        var clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
        clip.length = 0.5f;
        var key = ScriptableObject.CreateInstance<AudioKey>();
        var context = Set(new AudioContext(), "clips", new[] { clip });
        var list = Set(Set(new AudioContextList(), "audioKey", key), "audioContexts", new[] { context });
        var library = Set(ScriptableObject.CreateInstance<AudioLibrary>(), "audioContextLists", new[] { list });
        var manager = new GameObject("Audio").AddComponent<AudioManager>();
        // A pool of one player means a second Play while the first clip is still running returns
        // null.
        Set(Set(manager, "audioLibrary", library), "poolSize", 1);
        var reference = Set(new AudioKeyReference(), "audioKey", key);
        var source = new GameObject("Source").transform;
        source.position = new Vector3(3f, 0f, 0f);

        AudioPlayer player = reference.Play(source);
        Assert.True(player.IsPooled && player.IsPlaying);
        Assert.Same(manager, player.Context);
        Assert.Equal(3f, player.transform.position.x);
        Assert.Null(reference.Play(source));

        // The 0.6 s frame passes the 0.5 s clip length, so the player stops and the next Play
        // hands the same player out again.
        Engine.RunFrame(0.6f);
        Assert.False(player.IsPlaying);
        Assert.Same(player, reference.Play(source));
        manager.StopAllSounds(false);
        Assert.False(player.IsPlaying);
    }

    [Fact]
    public void TimerSkipsPausedTimeAndCallsBackOnce()
    {
        TestGame.Load();
        int calls = 0;
        Timer timer = Timer.StartTimer(1f, true, () => calls++);
        // With timeScale at 0 the timer must still count frame time. In numbers: 0.5 s counts, the
        // 2 s spent paused are skipped, and another 0.4 s makes 0.9 < 1, so the timer is not
        // finished. The next 0.2 s makes 1.1, which finishes it. The extra 1 s frame checks that
        // the callback does not run a second time.
        Time.timeScale = 0f;
        Engine.RunFrame(0.5f);
        timer.Pause();
        Engine.RunFrame(2f);
        timer.Resume();
        Engine.RunFrame(0.4f);
        Assert.False(timer.IsFinished);
        Engine.RunFrame(0.2f);
        Engine.RunFrame(1f);
        Assert.True(timer.IsFinished);
        Assert.Equal(1, calls);
        Time.timeScale = 1f;
        // Cancelled before any frame runs, so its callback never fires and the count stays at 1.
        Timer cancelled = Timer.StartTimer(0.1f, false, () => calls++);
        cancelled.Cancel();
        Engine.RunFrame(1f);
        Assert.Equal(1, calls);
    }
}
