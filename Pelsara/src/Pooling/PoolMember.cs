using System.Collections;
using UnityEngine;

namespace Pelsara.Pooling
{
    /// <summary>
    /// Added by SimplePool to every instance it creates. It remembers the prefab the instance
    /// belongs to and whether the instance is out of its pool.
    /// </summary>
    public class PoolMember : MonoBehaviour
    {
        public GameObject Prefab { get; internal set; }

        public bool IsSpawned { get; internal set; }

        public void Despawn()
        {
            SimplePool.Despawn( gameObject );
        }

        /// <summary>
        /// The countdown is a coroutine, so an earlier despawn (which deactivates) cancels it.
        /// </summary>
        internal void DespawnAfter( float seconds )
        {
            StartCoroutine( DespawnRoutine( seconds ) );
        }

        private IEnumerator DespawnRoutine( float seconds )
        {
            yield return new WaitForSeconds( seconds );
            Despawn();
        }
    }
}
