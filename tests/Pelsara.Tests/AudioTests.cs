using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.Audio;
using UnityEngine;
using Xunit;

public class AudioTests
{
    static AudioManager LoadAudio()
    {
        Engine.Reset();
        Engine.LoadAssets(Path.Combine(System.AppContext.BaseDirectory, "Assets"));
        var host = new GameObject("Audio");
        host.SetActive(false);
        var manager = host.AddComponent<AudioManager>();
        typeof(AudioManager).GetField("audioLibrary", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(manager, Object.FindObjectsOfType<AudioLibrary>().Single());
        host.SetActive(true);
        return manager;
    }

    [Fact]
    public void RunStatePlaysLeftAndRightStepsInTurn()
    {
        var manager = LoadAudio();
        var animator = new GameObject("Pet").AddComponent<Animator>();
        animator.AddState("Run", 1f, null, Object.FindObjectsOfType<PlayRandomRunAudioInState>().Single());
        animator.Play("Run");

        var steps = new List<string>();
        for (int frame = 0; frame < 10; frame++)
        {
            Engine.RunFrame(0.1f);
            foreach (var player in manager.GetComponentsInChildren<AudioPlayer>().Where(p => p.IsPlaying))
                if (steps.Count == 0 || steps[steps.Count - 1] != player.AudioSource.clip.name)
                    steps.Add(player.AudioSource.clip.name);
        }

        Assert.Equal(new[] { "step_left", "step_right", "step_left" }, steps.Take(3));
    }
}
