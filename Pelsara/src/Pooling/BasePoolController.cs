/*
 * Maps enum keys to serialized pool entries, each holding a prefab, a key and a preload count. On
 * Awake the controller registers itself with SimplePool under its enum type, indexes the entries
 * and preloads each entry's prefab; OnDestroy unregisters it. GetPrefab looks a prefab up by key
 * or by position in the index, and an extension spawns a pooled copy next to its source component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.Pooling
{
    public abstract class BasePoolController<TData, TEnum> : MonoBehaviour, IPoolController 
        where TEnum: struct, System.IConvertible
        where TData : BasePoolData<TEnum>
    {
        #region Unity Methods

        private void Awake()
        {
            SimplePool.RegisterPoolController<TEnum>( this );
            dataDictionary = new Dictionary<TEnum, TData>();

            foreach (var poolData in data)
            {
                // Keys named none in any letter case, and repeated keys, are left out of the
                // index, so the first entry for each key wins.
                if( poolData.Type.ToString().ToLower() != "none" && !dataDictionary.ContainsKey( poolData.Type ) )
                {
                    dataDictionary.Add( poolData.Type, poolData );
                }
                // Preloading still runs for every entry, including skipped and duplicate ones.
                SimplePool.AddObjectsToPool( poolData.Prefab, poolData.PreloadAmount );
            }
        }

        private void OnDestroy()
        {
            SimplePool.UnregisterPoolController<TEnum>();
        }
        #endregion

        #region public methods
        public int Count => dataDictionary.Count;

        public GameObject GetPrefab<T>(T type) where T : struct, System.IConvertible
        {
            // T must be TEnum itself, because unboxing the boxed value to any other type throws
            // InvalidCastException.
            if( dataDictionary.TryGetValue( (TEnum)(object)type, out TData data ) )
            {
                return data.Prefab;
            }

            return null;
        }

        public GameObject GetPrefab(int index)
        {
            // Position follows the dictionary's enumeration order, and an index outside 0 to Count
            // - 1 throws.
            var kvPair = dataDictionary.ElementAt( index );
            var data = kvPair.Value;
            return data.Prefab;
        }
        #endregion

        #region serialized fields
        [SerializeField]
        private List<TData> data;
        #endregion

        #region private fields
        private Dictionary<TEnum, TData> dataDictionary;
        #endregion
    }

    [System.Serializable]
    public abstract class BasePoolData<T> where T: struct, System.IConvertible
    {
        public GameObject Prefab               { get { return prefab; } }
        public T          Type                 { get { return type; } }
        public int        PreloadAmount        { get { return preloadAmount; } }

        #region Serialized Fields
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private T          type;
        [SerializeField]
        private int        preloadAmount;
        #endregion
    }


    public static class SimplePoolExtensions
    {
        public static T GetFromPoolAsSibling<T>(this T prefab) where T: Component
        {
            var go = SimplePool.Spawn( prefab.gameObject ).GetComponent<T>();
            // The copy shares the prefab's parent, keeps its local transform values and is then
            // activated.
            go.transform.SetParent( prefab.transform.parent, false );
            go.gameObject.SetActive( true );
            return go;
        }
    }
}
