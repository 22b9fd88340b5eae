using System.Collections.Generic;
using Pelsara.Framework.Audio.Library;
using UnityEngine;

namespace Pelsara.Framework.Audio {
  /// <summary>
  /// Plays contexts on a pool of AudioPlayers under this object and resolves audio keys through its
  /// library. A sound is dropped when all pooled players are busy, unless its context allows
  /// overflow. The last awoken manager is the one audio keys and contexts play through.
  /// </summary>
  public class AudioManager : MonoBehaviour, IAudioService, IAudioContextProvider {
    [SerializeField] private AudioLibrary audioLibrary = null;
    [SerializeField] private int poolSize = 16;

    private readonly List<AudioPlayer> pool = new List<AudioPlayer>();

    public static AudioManager Instance { get; private set; }

    public AudioLibrary AudioLibrary { get { return audioLibrary; } }

    /// <summary>
    /// A free pooled player, or null when the pool is full and busy.
    /// </summary>
    public AudioPlayer AudioPlayer { get { return GetFreePlayer(false); } }

    protected virtual void Awake() {
      Instance = this;
    }

    public AudioContextList GetAudioContexts(AudioKey audioKey) {
      return audioLibrary == null ? null : audioLibrary.GetAudioContexts(audioKey);
    }

    public AudioPlayer PlaySound(GameObject source, AudioContext context, double delay = 0) {
      if (context == null) {
        return null;
      }
      // SingleInstance: a context already playing anywhere is not started again.
      if (context.HasOption(AudioOption.SingleInstance)) {
        AudioPlayer playing = FindPlaying(player => player.AudioContext == context);
        if (playing != null) {
          return playing;
        }
      }
      AudioPlayer audioPlayer = null;
      // UniqueSource: the context restarts on the player already playing it for this source.
      if (context.HasOption(AudioOption.UniqueSource)) {
        audioPlayer = FindPlaying(player => player.AudioContext == context && player.Source == source);
      }
      if (audioPlayer == null) {
        audioPlayer = GetFreePlayer(context.HasOption(AudioOption.AllowOverflow));
      }
      if (audioPlayer == null) {
        Debug.LogWarning("No free audio player; the sound is dropped.");
        return null;
      }
      audioPlayer.Play(context, source, this, delay);
      return audioPlayer;
    }

    public AudioPlayer PlaySound(AudioContext context, double delay = 0) {
      return PlaySound(null, context, delay);
    }

    public AudioPlayer PlaySoundRandom(GameObject source, AudioContext[] contexts, double delay = 0) {
      if (contexts == null || contexts.Length == 0) {
        return null;
      }
      return PlaySound(source, contexts[Random.Range(0, contexts.Length)], delay);
    }

    public AudioPlayer PlaySoundRandom(AudioContext[] contexts, double delay = 0) {
      return PlaySoundRandom(null, contexts, delay);
    }

    /// <summary>
    /// Stops every AudioPlayer in the scene, pooled or not; persistent ones only when asked.
    /// </summary>
    public void StopAllSounds(bool includePersistentSounds) {
      foreach (AudioPlayer player in FindObjectsOfType<AudioPlayer>()) {
        bool persistent = player.AudioContext != null && player.AudioContext.HasOption(AudioOption.Persistent);
        if (includePersistentSounds || !persistent) {
          player.Stop();
        }
      }
    }

    public void StopAllSoundsWithContext(AudioContext context) {
      foreach (AudioPlayer player in FindObjectsOfType<AudioPlayer>()) {
        if (player.AudioContext == context) {
          player.Stop();
        }
      }
    }

    private AudioPlayer FindPlaying(System.Predicate<AudioPlayer> match) {
      pool.RemoveAll(player => player == null);
      return pool.Find(player => player.IsPlaying && match(player));
    }

    private AudioPlayer GetFreePlayer(bool allowOverflow) {
      pool.RemoveAll(player => player == null);
      AudioPlayer free = pool.Find(player => !player.IsPlaying);
      if (free != null || (pool.Count >= poolSize && !allowOverflow)) {
        return free;
      }
      var gameObject = new GameObject("AudioPlayer " + pool.Count);
      gameObject.transform.SetParent(transform, false);
      free = gameObject.AddComponent<AudioPlayer>();
      free.IsPooled = true;
      pool.Add(free);
      return free;
    }
  }
}
