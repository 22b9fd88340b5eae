/*
 * Each enabled spawner counts down a random wait between minimumInterval and maximumInterval. When
 * the wait runs out it spawns its effect on its own transform and draws a new wait. One static
 * flag, shared by every spawner, freezes all countdowns while it is off.
 */
using UnityEngine;

namespace Pelsara.MTF.Visuals
{
    /// <summary>
    /// Spawns an ambient effect on itself now and then, at random intervals. All spawners pause
    /// together, e.g. while the pet sleeps.
    /// </summary>
    public class VisualEffectsSpawner : MonoBehaviour
    {
        private static bool effectsEnabled = true;

        [SerializeField]
        private VisualEffect visualEffect = null;
        [SerializeField]
        private float minimumInterval = 2f;
        [SerializeField]
        private float maximumInterval = 6f;

        private float timer;

        public static bool EffectsEnabled
        {
            get { return effectsEnabled; }
        }

        public static void EnableVisualEffects()
        {
            effectsEnabled = true;
        }

        public static void DisableVisualEffects()
        {
            effectsEnabled = false;
        }

        private void OnEnable()
        {
            // Each enable starts from a freshly drawn wait rather than one left over from before.
            timer = Random.Range(minimumInterval, maximumInterval);
        }

        private void Update()
        {
            // The timer is left untouched while effects are off, so the countdown resumes where it
            // stopped.
            if (!effectsEnabled)
            {
                return;
            }

            timer -= Time.deltaTime;
            if (timer > 0f)
            {
                return;
            }

            timer = Random.Range(minimumInterval, maximumInterval);
            visualEffect.SpawnOn(transform);
        }
    }
}
