using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.Pooling
{
    public class ReturnToPoolAfterSeconds : MonoBehaviour, IOnSpawn
    {
        /// <summary>
        /// Runs on every spawn, so each reuse of the instance starts a fresh countdown and stops
        /// the one of an earlier spawn.
        /// </summary>
        void IOnSpawn.OnSpawn()
        {
            if (routine != null)
            {
                routine.Stop();
            }
            routine = Routine.WaitForSeconds( seconds, ReturnToPool );
        }

        private void ReturnToPool()
        {
            SimplePool.Despawn( this );
        }

        [SerializeField]
        private float seconds;

        private Routine routine;
    }
}
