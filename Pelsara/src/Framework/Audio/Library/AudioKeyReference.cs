using UnityEngine;

namespace Pelsara.Framework.Audio.Library {
  /// <summary>
  /// A serialized AudioKey that plays itself: the key is resolved through a context provider (the
  /// AudioManager unless another is given) to one of its contexts.
  /// </summary>
  [System.Serializable]
  public class AudioKeyReference {
    [SerializeField] private AudioKey audioKey;

    public AudioKey AudioKey { get { return audioKey; } }

    /// <summary>
    /// Plays on a player of the provider (a pooled one for the AudioManager), placed at the source.
    /// </summary>
    public AudioPlayer Play(Component source, IAudioContextProvider context = null) {
      return Play(null, source, context);
    }

    /// <summary>
    /// Plays on the given player; with a null player it acts as Play(source, context). Returns the
    /// player, or null when the key, provider or a context is missing.
    /// </summary>
    public AudioPlayer Play(AudioPlayer audioPlayer, Component source, IAudioContextProvider context = null) {
      if (context == null) {
        AudioManager manager = AudioManager.Instance;
        if (manager == null) {
          return null;
        }
        context = manager;
      }
      AudioContextList contexts = audioKey == null ? null : context.GetAudioContexts(audioKey);
      AudioContext audioContext = contexts == null ? null : contexts.GetRandom();
      if (audioContext == null) {
        return null;
      }
      GameObject sourceObject = source != null ? source.gameObject : null;
      IAudioService service = context as IAudioService;
      if (audioPlayer == null && service != null) {
        return service.PlaySound(sourceObject, audioContext);
      }
      if (audioPlayer == null) {
        audioPlayer = context.AudioPlayer;
      }
      if (audioPlayer != null) {
        audioPlayer.Play(audioContext, sourceObject, context);
      }
      return audioPlayer;
    }
  }
}
