using System.Collections;
using Pelsara.Framework.Audio.Library;
using UnityEngine;

namespace Pelsara.Framework.Audio {
  /// <summary>
  /// Plays one AudioContext at a time on its AudioSource. Pooled players belong to the AudioManager
  /// and move to (or, with Tracking, follow) the source they play for.
  /// </summary>
  [RequireComponent(typeof(AudioSource))]
  public class AudioPlayer : MonoBehaviour {
    private AudioSource audioSource;
    private float volume = 1f;
    private Coroutine fadeRoutine;

    public AudioSource AudioSource {
      get {
        if (audioSource == null) {
          audioSource = GetComponent<AudioSource>();
        }
        return audioSource;
      }
    }

    /// <summary>
    /// The provider that resolved the last played sound.
    /// </summary>
    public IAudioContextProvider Context { get; private set; }
    public AudioContext AudioContext { get; private set; }
    public GameObject Source { get; private set; }
    public bool IsPooled { get; internal set; }
    public bool IsPlaying { get { return AudioSource.isPlaying; } }

    /// <summary>
    /// Scales the context's volume; reset to 1 on every play.
    /// </summary>
    public float Volume {
      get { return volume; }
      set {
        volume = value;
        AudioSource.volume = (AudioContext != null ? AudioContext.Volume : 1f) * value;
      }
    }

    public float Pan {
      get { return AudioSource.panStereo; }
      set { AudioSource.panStereo = value; }
    }

    public void Play(AudioContext context, GameObject source, IAudioContextProvider provider, double delay = 0) {
      StopFade();
      AudioContext = context;
      Source = source;
      Context = provider;
      AudioSource.clip = context.GetRandomClip();
      AudioSource.loop = context.HasOption(AudioOption.Looping);
      AudioSource.pitch = context.Pitch;
      AudioSource.spatialBlend = context.HasOption(AudioOption.Sound_2D) ? 0f : 1f;
      AudioSource.panStereo = 0f;
      Volume = 1f;
      FollowSource();
      AudioSource.PlayDelayed((float)delay);
    }

    public void Stop() {
      StopFade();
      AudioSource.Stop();
    }

    /// <summary>
    /// Lowers the volume to silence over the duration in real time, then stops.
    /// </summary>
    public void FadeOut(float duration) {
      StopFade();
      if (!IsPlaying || duration <= 0f) {
        Stop();
        return;
      }
      fadeRoutine = StartCoroutine(FadeOutEnumerator(duration));
    }

    private IEnumerator FadeOutEnumerator(float duration) {
      float startVolume = AudioSource.volume;
      for (float time = 0f; time < duration; time += UnityEngine.Time.unscaledDeltaTime) {
        AudioSource.volume = startVolume * (1f - time / duration);
        yield return null;
      }
      fadeRoutine = null;
      Stop();
    }

    private void StopFade() {
      if (fadeRoutine != null) {
        StopCoroutine(fadeRoutine);
        fadeRoutine = null;
      }
    }

    private void FollowSource() {
      if (IsPooled && Source != null && !AudioContext.HasOption(AudioOption.Sound_2D)) {
        transform.position = Source.transform.position;
      }
    }

    private void LateUpdate() {
      if (AudioContext != null && AudioContext.HasOption(AudioOption.Tracking) && IsPlaying) {
        FollowSource();
      }
    }
  }
}
