/*
 * Lets code write prefab.Spawn(...) or instance.Despawn() directly on a GameObject. Each method
 * passes its arguments unchanged to the matching SimplePool call, so parenting, placement and
 * timed despawn behave exactly as they do there.
 */
using UnityEngine;

namespace Pelsara.Pooling
{
    /// <summary>
    /// SimplePool calls written on the prefab or instance itself.
    /// </summary>
    public static class GameObjectPoolExtensions
    {
        public static GameObject Spawn( this GameObject prefab, Transform parent, float despawnAfter = 0f )
        {
            return SimplePool.Spawn( prefab, parent, despawnAfter );
        }

        public static GameObject Spawn( this GameObject prefab, Vector3 position, Quaternion rotation, float despawnAfter = 0f )
        {
            return SimplePool.Spawn( prefab, position, rotation, despawnAfter );
        }

        public static void Despawn( this GameObject instance )
        {
            SimplePool.Despawn( instance );
        }
    }
}
