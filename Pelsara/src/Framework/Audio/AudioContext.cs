using UnityEngine;

namespace Pelsara.Framework.Audio {
  /// <summary>
  /// One sound: its clips (one is picked at random per play), volume, pitch and AudioOption flags.
  /// </summary>
  [System.Serializable]
  public class AudioContext {
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private AudioOption options;
    [SerializeField, Range(0f, 1f)] private float volume = 1f;
    [SerializeField] private float pitch = 1f;

    public float Volume { get { return volume; } }
    public float Pitch { get { return pitch; } }

    public bool HasOption(AudioOption option) {
      return (options & option) == option;
    }

    public AudioClip GetRandomClip() {
      if (clips == null || clips.Length == 0) {
        return null;
      }
      return clips[Random.Range(0, clips.Length)];
    }

    /// <summary>
    /// Plays through the audio manager without a source, so the sound is not placed in the world.
    /// </summary>
    public AudioPlayer Play(double delay = 0) {
      AudioManager manager = AudioManager.Instance;
      return manager == null ? null : manager.PlaySound(this, delay);
    }
  }
}
