/*
 * A serializable collection of enum items that holds no duplicates, backed by a serialized List<T>
 * that keeps insertion order and is what Unity saves. In play mode a HashSet<T> mirror is built on
 * first use for Add, Contains, Remove and the set comparisons. In the editor the mirror is dropped
 * and every operation scans the list instead. OnAfterDeserialize discards the mirror so it is
 * rebuilt from the newly loaded list. Membership uses EnumItem's guid-based equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Enums
{
    [Serializable]
    public abstract class EnumItemSet
    {
        protected EnumItemSet()
        {
            
        }
    }

    [Serializable]
    public class EnumItemSet<T> : EnumItemSet, ICollection<T>, ISerializationCallbackReceiver where T : EnumItem
    {
        [SerializeField]
        private List<T> items;

        [NonSerialized]
        private HashSet<T> itemsAsHashSet;

        /// <summary>
        /// Makes sure the list exists, then builds the mirror only while playing; outside play mode
        /// it resets the mirror to null so callers fall back to scanning the list.
        /// </summary>
        private void CreateHashSet()
        {
            CreateList();

            if (!Application.isPlaying)
            {
                itemsAsHashSet = null;
                return;
            }

            if (itemsAsHashSet != null)
                return;

            itemsAsHashSet = new HashSet<T>();
            for(int i = 0; i < items.Count; ++i)
            {
                T item = items[i];
                itemsAsHashSet.Add(item);
            }
        }

        private void CreateList()
        {
            if (items == null)
                items = new List<T>();
        }

        public IEnumerator<T> GetEnumerator()
        {
            CreateList();
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            CreateList();
            return items.GetEnumerator();
        }

        public void Add(IEnumerable<T> items)
        {
            foreach(T item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Adds only items not already present, so the list never holds duplicates; with the
        /// mirror, HashSet.Add checks and records membership in a single step.
        /// </summary>
        public void Add(T item)
        {
            CreateHashSet();

            if (itemsAsHashSet != null)
            {
                if (itemsAsHashSet.Add(item))
                    items.Add(item);
            }
            else
            {
                if (items.Contains(item))
                    return;
                items.Add(item);
            }
        }

        /// <summary>
        /// Clears both the list and the mirror so the two stay equal.
        /// </summary>
        public void Clear()
        {
            CreateList();
            items.Clear();
            if (itemsAsHashSet != null)
                itemsAsHashSet.Clear();
        }

        public bool Contains(T item)
        {
            CreateHashSet();

            return itemsAsHashSet != null ? itemsAsHashSet.Contains(item) : items.Contains(item);
        }

        /// <summary>
        /// A null argument or an empty set gives false. When the other side is also an EnumItemSet
        /// its mirror is used, so the test is hash-based on both sides.
        /// </summary>
        public bool Overlaps(IEnumerable<T> items)
        {
            CreateHashSet();

            if (items == null)
                return false;

            if (Count == 0)
                return false;

            if (itemsAsHashSet != null)
            {
                if (items is EnumItemSet<T>)
                {
                    var set = (EnumItemSet<T>)items;
                    set.CreateHashSet();
                    items = set.itemsAsHashSet ?? items;
                }
                return itemsAsHashSet.Overlaps(items);
            }

            foreach (T item in items)
            {
                if (this.items.Contains(item))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A null argument counts as an empty set, and every set is a superset of that.
        /// </summary>
        public bool IsSupersetOf(IEnumerable<T> items)
        {
            if (items == null)
                return true;

            CreateHashSet();

            if (itemsAsHashSet != null)
            {
                if (items is EnumItemSet<T>)
                {
                    var set = (EnumItemSet<T>)items;
                    set.CreateHashSet();
                    items = set.itemsAsHashSet ?? items;
                }
                return itemsAsHashSet.IsSupersetOf(items);
            }

            foreach (T item in items)
            {
                if (!this.items.Contains(item))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A null argument counts as empty, so only an empty set is a subset of it. In the editor
        /// the other side is wrapped in a HashSet unless it already is one, and then each own item
        /// is looked up in it.
        /// </summary>
        public bool IsSubsetOf(IEnumerable<T> items)
        {
            if (items == null)
                return Count == 0;

            CreateHashSet();

            if (itemsAsHashSet != null)
            {
                if (items is EnumItemSet<T>)
                {
                    var set = (EnumItemSet<T>)items;
                    set.CreateHashSet();
                    items = set.itemsAsHashSet ?? items;
                }
                return itemsAsHashSet.IsSubsetOf(items);
            }
            else
            {
                var hashSet = items as HashSet<T> ?? new HashSet<T>(items);
                foreach (T item in this.items)
                {
                    if(!hashSet.Contains(item))
                        return false;
                }

                return true;
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            CreateList();
            items.CopyTo(array, arrayIndex);
        }

        public void Remove(IEnumerable<T> items)
        {
            foreach(T item in items)
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Removes from the mirror first and only then from the list, keeping the two in step;
        /// returns whether the item was present.
        /// </summary>
        public bool Remove(T item)
        {
            CreateHashSet();

            if (itemsAsHashSet != null)
            {
                if (itemsAsHashSet.Remove(item))
                {
                    items.Remove(item);
                    return true;
                }
                return false;
            }
            else
            {
                return items.Remove(item);
            }
        }

        public int Count
        {
            get
            {
                CreateList();
                return items.Count;
            }
        }

        public bool IsReadOnly { get { return false; } }

        void ISerializationCallbackReceiver.OnBeforeSerialize() { }

        /// <summary>
        /// Unity has just replaced the list, so the old mirror may no longer match it; dropping it
        /// makes the next call rebuild it.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            itemsAsHashSet = null;
        }
    }
}
