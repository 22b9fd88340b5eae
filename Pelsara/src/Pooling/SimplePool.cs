using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pelsara.Pooling
{
    /// <summary>
    /// Keeps despawned instances per prefab under one inactive root and hands them out again on
    /// Spawn. A new instance gets a PoolMember and its IOnPool hooks run once. A prefab with
    /// PoolSettings has its pool filled with PoolSize instances when the pool is first used.
    /// </summary>
    public static class SimplePool
    {
        private static readonly Dictionary<GameObject, Stack<PoolMember>> pools = new Dictionary<GameObject, Stack<PoolMember>>();
        private static readonly Dictionary<Type, IPoolController> poolControllers = new Dictionary<Type, IPoolController>();
        private static Transform root;

        #region spawning
        public static GameObject Spawn( GameObject prefab )
        {
            return Spawn( prefab, null );
        }

        /// <summary>
        /// The instance takes the prefab's local position, rotation and scale under parent. A
        /// positive despawnAfter returns it to the pool after that many seconds.
        /// </summary>
        public static GameObject Spawn( GameObject prefab, Transform parent, float despawnAfter = 0f )
        {
            var member = Take( prefab );
            var transform = member.transform;
            transform.SetParent( parent, false );
            transform.localPosition = prefab.transform.localPosition;
            transform.localRotation = prefab.transform.localRotation;
            transform.localScale = prefab.transform.localScale;
            return Activate( member, despawnAfter );
        }

        public static GameObject Spawn( GameObject prefab, Vector3 position, Quaternion rotation, float despawnAfter = 0f )
        {
            var member = Take( prefab );
            var transform = member.transform;
            transform.SetParent( null, false );
            transform.SetPositionAndRotation( position, rotation );
            transform.localScale = prefab.transform.localScale;
            return Activate( member, despawnAfter );
        }

        public static T Spawn<T>( T prefab ) where T : Component
        {
            return Spawn( prefab.gameObject ).GetComponent<T>();
        }

        public static T Spawn<T>( T prefab, Transform parent, float despawnAfter = 0f ) where T : Component
        {
            return Spawn( prefab.gameObject, parent, despawnAfter ).GetComponent<T>();
        }

        /// <summary>
        /// Runs the IOnDespawn hooks, deactivates the instance and puts it back into its pool.
        /// Despawning twice does nothing. An object not made by the pool, or whose pool was
        /// cleared, is destroyed.
        /// </summary>
        public static void Despawn( GameObject instance )
        {
            if( instance == null )
            {
                return;
            }

            var member = instance.GetComponent<PoolMember>();
            if( member == null )
            {
                Debug.LogWarning( "Despawning an object that was not spawned from a pool: " + instance.name );
                Object.Destroy( instance );
                return;
            }

            if( !member.IsSpawned )
            {
                return;
            }

            member.IsSpawned = false;
            foreach( var hook in instance.GetComponentsInChildren<IOnDespawn>( true ) )
            {
                hook.OnDespawn();
            }

            instance.SetActive( false );
            if( root != null && pools.TryGetValue( member.Prefab, out var pool ) )
            {
                instance.transform.SetParent( root, false );
                pool.Push( member );
            }
            else
            {
                Object.Destroy( instance );
            }
        }

        public static void Despawn( Component instance )
        {
            if( instance != null )
            {
                Despawn( instance.gameObject );
            }
        }
        #endregion

        #region pools
        public static void AddObjectsToPool( GameObject prefab, int amount )
        {
            var pool = GetPool( prefab );
            for( var i = 0; i < amount; i++ )
            {
                pool.Push( Create( prefab ) );
            }
        }

        public static void AddObjectsToPool( Component prefab, int amount )
        {
            AddObjectsToPool( prefab.gameObject, amount );
        }

        /// <summary>
        /// Destroys the pooled instances of prefab and forgets its pool. Instances still spawned
        /// are destroyed when they are despawned.
        /// </summary>
        public static void ClearPool( GameObject prefab )
        {
            if( ReferenceEquals( prefab, null ) || !pools.TryGetValue( prefab, out var pool ) )
            {
                return;
            }

            pools.Remove( prefab );
            foreach( var member in pool )
            {
                if( member != null )
                {
                    Object.Destroy( member.gameObject );
                }
            }
        }

        public static void ClearPool( Component prefab )
        {
            if( prefab != null )
            {
                ClearPool( prefab.gameObject );
            }
        }
        #endregion

        #region pool controllers
        /// <summary>
        /// One controller per enum type; a later registration replaces the earlier one.
        /// </summary>
        public static void RegisterPoolController<TEnum>( IPoolController controller ) where TEnum : struct, IConvertible
        {
            poolControllers[typeof( TEnum )] = controller;
        }

        public static void UnregisterPoolController<TEnum>() where TEnum : struct, IConvertible
        {
            poolControllers.Remove( typeof( TEnum ) );
        }

        public static IPoolController GetPoolController<TEnum>() where TEnum : struct, IConvertible
        {
            return poolControllers.TryGetValue( typeof( TEnum ), out var controller ) ? controller : null;
        }
        #endregion

        #region private methods
        private static Stack<PoolMember> GetPool( GameObject prefab )
        {
            if( prefab == null )
            {
                throw new ArgumentNullException( nameof( prefab ) );
            }

            if( root == null )
            {
                // First use, or the root was destroyed together with every pooled instance.
                pools.Clear();
                var rootObject = new GameObject( "SimplePool" );
                rootObject.SetActive( false );
                Object.DontDestroyOnLoad( rootObject );
                root = rootObject.transform;
            }

            if( !pools.TryGetValue( prefab, out var pool ) )
            {
                pool = new Stack<PoolMember>();
                pools.Add( prefab, pool );
                var settings = prefab.GetComponent<PoolSettings>();
                for( var i = 0; settings != null && i < settings.PoolSize; i++ )
                {
                    pool.Push( Create( prefab ) );
                }
            }

            return pool;
        }

        /// <summary>
        /// Instances destroyed while pooled are skipped; an empty pool makes a new instance.
        /// </summary>
        private static PoolMember Take( GameObject prefab )
        {
            var pool = GetPool( prefab );
            while( pool.Count > 0 )
            {
                var member = pool.Pop();
                if( member != null )
                {
                    return member;
                }
            }

            return Create( prefab );
        }

        /// <summary>
        /// The instance is made under the inactive root, so it does not wake before its first
        /// spawn.
        /// </summary>
        private static PoolMember Create( GameObject prefab )
        {
            var instance = Object.Instantiate( prefab, root );
            instance.SetActive( false );
            var member = instance.AddComponent<PoolMember>();
            member.Prefab = prefab;
            foreach( var hook in instance.GetComponentsInChildren<IOnPool>( true ) )
            {
                hook.OnPool();
            }

            return member;
        }

        private static GameObject Activate( PoolMember member, float despawnAfter )
        {
            member.IsSpawned = true;
            member.gameObject.SetActive( true );
            foreach( var hook in member.GetComponentsInChildren<IOnSpawn>( true ) )
            {
                hook.OnSpawn();
            }

            if( despawnAfter > 0f )
            {
                member.DespawnAfter( despawnAfter );
            }

            return member.gameObject;
        }
        #endregion
    }
}
