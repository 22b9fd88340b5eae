// Stand-in for Unity's UnityEngine.AudioSource (engine: not rebuilt; no sound device): keeps the playback settings and
// plays silently in real time, so isPlaying and time follow the clip's length, pitch and loop.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public bool loop { get; set; }

        float Elapsed => (Time.unscaledTime - startTime) * pitch;

        public bool isPlaying => playing && isActiveAndEnabled && clip != null && (loop || Elapsed < clip.length);

        public float time
        {
            get => !isPlaying || Elapsed < 0f ? 0f : loop && clip.length > 0f ? Elapsed % clip.length : Elapsed;
            set => startTime = Time.unscaledTime - value / pitch;
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.unscaledTime + delay;
        }

        public void Stop() => playing = false;

        void OnDisable() => playing = false;
    }
}
