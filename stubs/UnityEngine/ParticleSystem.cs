// Stand-in for Unity's UnityEngine.ParticleSystem (engine: not rebuilt; keeps play state over time, draws no particles).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float duration = 5f, startTime;
        bool loop, playing, emitting = true;
        Color startColor = Color.white;

        /// Playing from Play until the duration has passed (or until Stop when looping).
        public bool isPlaying => playing && (loop || Time.time - startTime < duration);
        public bool isEmitting => isPlaying && emitting;
        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                system.playing = true;
                system.startTime = Time.time;
            }
        }

        /// <summary>
        /// Stop clears isPlaying at once; Unity's default Stop lets live particles finish, so its
        /// isPlaying stays true until they die.
        /// </summary>
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
                system.playing = false;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }
}
