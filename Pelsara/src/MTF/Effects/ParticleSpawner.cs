using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.Effects
{
    /// <summary>
    /// Plays a particle prefab on this object: each Play spawns a fresh copy that removes itself
    /// when done.
    /// </summary>
    public class ParticleSpawner : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystemController particlePrefab = null;

        public void Play()
        {
            ParticleSystemController particles = Instantiate(particlePrefab, transform);
            particles.transform.ResetLocal();
            particles.Play();
            Destroy(particles.gameObject, particles.Duration);
        }
    }
}
