/*
 * Holds a serialized pool size for each object, one by default, read through PoolSize.
 */
using UnityEngine;

namespace Pelsara.Pooling
{
    public class PoolSettings : MonoBehaviour
    {
        public int PoolSize => poolSize;

        #region Serialized fields
        [SerializeField]
        private int poolSize = 1;
        #endregion
    }
}
