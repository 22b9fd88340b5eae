/*
 * Builds audio components on GameObjects and drives time with Engine.RunFrame to check two
 * behaviours. First, an animator's Run state must play step sounds alternating left and right.
 * Second, the music and sound-effect settings must push mixer group volumes down to -80 and back
 * up. Each component is added to an inactive host and has its private fields set by reflection
 * before the host is activated, so those fields are in place when activation starts the component.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.Audio;
using UnityEngine;
using Xunit;
using Pelsara.MTF.Player;
using UnityEngine.Audio;

public class AudioTests
{
    /// <summary>
    /// Loads the game and gives a fresh AudioManager the one AudioLibrary among the loaded objects;
    /// Single fails the test if there is none or more than one.
    /// </summary>
    static AudioManager LoadAudio()
    {
        TestGame.Load();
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
        // Ten frames of 0.1 s cover one second of running. A clip name is added only when it
        // differs from the last one, so a step heard over several frames counts once.
        for (int frame = 0; frame < 10; frame++)
        {
            Engine.RunFrame(0.1f);
            foreach (var player in manager.GetComponentsInChildren<AudioPlayer>().Where(p => p.IsPlaying))
                if (steps.Count == 0 || steps[steps.Count - 1] != player.AudioSource.clip.name)
                    steps.Add(player.AudioSource.clip.name);
        }

        // Only the first three entries are compared, so any later steps do not matter.
        Assert.Equal(new[] { "step_left", "step_right", "step_left" }, steps.Take(3));
    }

    [Fact]
    public void AudioSettingsTurnTheMixerGroupsOnAndOff()
    {
        TestGame.Start();
        var mixer = new AudioMixer();
        // Gives the mixer these six exposed parameter names, which the settings code and Volume
        // below read and write.
        typeof(AudioMixer).GetField("exposedParameters", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mixer,
            new[] { "GUIVolume", "CharacterSFXVolume", "VoiceVolume", "MusicVolume", "MinigameMusicVolume", "GameSFXVolume" });
        var host = new GameObject("Audio");
        host.SetActive(false);
        var audio = host.AddComponent<TamagotchiAudioManager>();
        typeof(TamagotchiAudioManager).GetField("audioMixer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(audio, mixer);
        host.SetActive(true);
        float Volume(string name) { mixer.GetFloat(name, out float value); return value; }
        // Twelve frames of 0.1 s (1.2 s in all) give the game SFX volume time to settle after
        // ToggleGSFX before it is read.
        void RunSecond() { for (int i = 0; i < 12; i++) Engine.RunFrame(0.1f); }

        PlayerData.Settings.EnableMusic.Set(false);
        PlayerData.Settings.EnableSoundEffects.Set(false);
        // Switching the settings off must drop the music, minigame music and GUI groups to -80 at
        // once, with no frame run.
        Assert.Equal(-80f, Volume("MusicVolume"));
        Assert.Equal(-80f, Volume("MinigameMusicVolume"));
        Assert.Equal(-80f, Volume("GUIVolume"));
        audio.ToggleGSFX(true);
        RunSecond();
        Assert.Equal(-80f, Volume("GameSFXVolume"));

        PlayerData.Settings.EnableMusic.Set(true);
        PlayerData.Settings.EnableSoundEffects.Set(true);
        // Switching back on must restore music to 0 and GUI to 4, again without running a frame.
        Assert.Equal(0f, Volume("MusicVolume"));
        Assert.Equal(4f, Volume("GUIVolume"));
        audio.ToggleGSFX(false);
        // Toggling game SFX off is checked immediately, while switching it on is only checked
        // after RunSecond, to 3 decimal places of 0.
        Assert.Equal(-80f, Volume("GameSFXVolume"));
        audio.ToggleGSFX(true);
        RunSecond();
        Assert.Equal(0f, Volume("GameSFXVolume"), 3);
    }
}
