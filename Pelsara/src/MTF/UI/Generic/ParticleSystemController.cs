namespace Pelsara.MTF.UI.Generic
{
    using UnityEngine;

    /// <summary>
    /// Plays and stops every particle system under this object as one effect.
    /// </summary>
    public class ParticleSystemController : MonoBehaviour
    {
        private ParticleSystem[] particleSystems;

        private ParticleSystem[] ParticleSystems
        {
            get { return particleSystems ?? (particleSystems = GetComponentsInChildren<ParticleSystem>(true)); }
        }

        /// <summary>
        /// The longest duration of the systems, in seconds.
        /// </summary>
        public float Duration
        {
            get
            {
                float duration = 0f;
                foreach (ParticleSystem system in ParticleSystems)
                    duration = Mathf.Max(duration, system.main.duration);
                return duration;
            }
        }

        public bool IsPlaying
        {
            get { return System.Array.Exists(ParticleSystems, system => system.isPlaying); }
        }

        public void Play()
        {
            foreach (ParticleSystem system in ParticleSystems)
                system.Play(false);
        }

        public void Stop()
        {
            foreach (ParticleSystem system in ParticleSystems)
                system.Stop(false);
        }
    }
}
