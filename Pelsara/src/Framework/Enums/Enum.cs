/*
 * Defines an enumeration built from ScriptableObject assets whose members are EnumItem assets,
 * arranged as a tree. Each Enum holds its own items and a list of derived enums. Every IList
 * operation works on one flattened sequence: the own items first, then each non-null derived
 * enum's flattened sequence in list order. The BaseEnum setter keeps a child's baseEnum link and
 * the parent's derivedEnums list in step through AddEnum and RemoveEnum. Reshaping edits such as
 * Add, Insert, Remove, Swap, SortBy and linking throw NotSupportedException while the application
 * is playing. The generic Enum<EnumType> adds typed access and a static Values handle that is set
 * when an asset is enabled.
 */
namespace Pelsara.Framework.Enums
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Attributes;
    using Utilities;
    using UnityEngine;

    public class Enum : ScriptableObject, IList, ICollection
    {
        /// <summary>
        /// Parent in the enum tree, or null for a root; change it through BaseEnum so the parent's
        /// derivedEnums list stays in step.
        /// </summary>
        [SerializeField] protected Enum baseEnum;
        /// <summary>
        /// Created lazily by EnumGuid and serialized, so the id stays fixed once it has been read;
        /// EnumRegistry.GetEnum(string) finds enums by it.
        /// </summary>
        [SerializeField] private string guid;
        /// <summary>
        /// Cache for EnumItemType; it is not serialized, so it is worked out again by reflection
        /// after each load.
        /// </summary>
        [NonSerialized] private Type enumItemType;
        [SerializeField] protected List<EnumItem> items = new List<EnumItem>();
        /// <summary>
        /// Child enums whose items follow this enum's own items in the flattened order; entries can
        /// be destroyed assets, which most readers skip.
        /// </summary>
        [SerializeField] private List<Enum> derivedEnums = new List<Enum>();

        public string EnumGuid
        {
            get
            {
                if (string.IsNullOrEmpty(guid))
                {
                    guid = Guid.NewGuid().ToString();
                    SetDirty();
                }

                return guid;
            }
        }

        public Enum BaseEnum
        {
            get { return baseEnum; }
            // Unlinks from the old parent before linking to the new one, so this setter leaves the
            // enum in at most one parent's list. Assigning the current value returns early; a real
            // change goes through RemoveEnum and AddEnum and so throws in play mode.
            set
            {
                if (baseEnum == value)
                    return;
                if (baseEnum != null)
                    baseEnum.RemoveEnum(this);
                baseEnum = value;
                if (baseEnum != null)
                    baseEnum.AddEnum(this);
            }
        }

        public Enum RootEnum
        {
            get { return baseEnum == null ? this : baseEnum.RootEnum; }
        }

        public Enum[] DerivedEnums
        {
            get { return derivedEnums.ToArray(); }
        }

        public EnumItem[] UnderivedEnumItems
        {
            get { return items.ToArray(); }
        }

        public Type EnumItemType
        {
            get
            {
                if (enumItemType == null)
                {
                    enumItemType = GetEnumItemType();
                }

                return enumItemType;
            }
        }

        /// <summary>
        /// Appends each non-null descendant in depth-first pre-order, each child followed by its
        /// own descendants before the next child; the caller owns the list, and this enum itself is
        /// not added.
        /// </summary>
        public void FindAllDerivedEnums(List<Enum> result)
        {
            if (derivedEnums == null)
                return;
            for (int i = 0; i < derivedEnums.Count; i++)
            {
                if (derivedEnums[i].IsNull())
                    continue;
                result.Add(derivedEnums[i]);
                derivedEnums[i].FindAllDerivedEnums(result);
            }
        }


        public string GetPopupName(Enum fromBaseEnum)
        {
            // Unity's overloaded == is true for a destroyed asset, so a destroyed enum yields null
            // here.
            if (this == null)
                return null;
            string name = this.name;
            // Prepends ancestor names up to, but not including, fromBaseEnum. Example: Rifles
            // under Guns under Weapons gives "Weapons/Guns/Rifles" with null and "Guns/Rifles"
            // with Weapons, and calling it on fromBaseEnum itself returns just its own name.
            if (baseEnum != null && baseEnum != fromBaseEnum && this != fromBaseEnum)
                name = baseEnum.GetPopupName(fromBaseEnum) + "/" + name;
            return name;
        }

        /// <summary>
        /// Walks up the runtime type's base classes to the first closed Enum&lt;&gt; type, such as
        /// Enum&lt;Gun&gt; for a class derived from it; for a plain Enum it returns null.
        /// </summary>
        public Type GetGenericEnumType()
        {
            for (Type baseType = GetType().BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Enum<>))
                    return baseType;
            }

            return null;
        }

        /// <summary>
        /// Climbs from the item type to the class that derives directly from EnumItem: for Rifle :
        /// Gun : EnumItem it returns Gun.
        /// </summary>
        public Type GetEnumItemRootType()
        {
            var enumItemType = GetEnumItemType();
            while (enumItemType.BaseType != typeof(EnumItem))
                enumItemType = enumItemType.BaseType;
            return enumItemType;
        }

        public Type GetEnumItemType()
        {
            var genericType = GetGenericEnumType();
            if (genericType == null)
                return null;
            return genericType.GetGenericArguments().First();
        }

        /// <summary>
        /// Among the types FindAllSubclasses returns for Enum&lt;itemType&gt;, this picks the one
        /// with the fewest inheritance steps to it; a direct subclass counts 0. On a tie the first
        /// one found wins, and the result is null when there are no subclasses.
        /// </summary>
        public static Type GetEnumTypeByItemType(Type itemType)
        {
            Type genericEnumType = typeof(Enum<>).MakeGenericType(itemType);
            List<Type> subClasses = genericEnumType.FindAllSubclasses();
            Type bestClass = null;
            int distance = int.MaxValue;
            for (int i = 0; i < subClasses.Count; ++i)
            {
                Type type = subClasses[i].BaseType;
                int currentDistance = 0;
                while (type != genericEnumType)
                {
                    ++currentDistance;
                    type = type.BaseType;
                }

                if (currentDistance < distance)
                {
                    bestClass = subClasses[i];
                    distance = currentDistance;
                }
            }

            return bestClass;
        }

        public EnumItem this[int index]
        {
            // Resolves the flattened index to the list that holds it and rebases index into that
            // list. The setter always throws, so items go in through Add or Insert.
            get { return FindEnumListForIndex(ref index)[index]; }
            set { throw new NotSupportedException(); }
        }

        public EnumItem GetEnumItem(string guid)
        {
            // Linear search over the flattened sequence, so derived enums' items are found too;
            // each this[i] walks the tree again.
            for (var i = 0; i < Count; i++)
            {
                var item = this[i];
                if (item.EnumItemGuid == guid)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Swaps only within this enum's own items and rewrites both orders so that order stays
        /// equal to list position. An index at or past the end is silently ignored.
        /// </summary>
        public void Swap(int index1, int index2)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            if (index1 >= items.Count || index2 >= items.Count)
                return;

            EnumItem item = items[index1];
            items[index1] = items[index2];
            items[index2] = item;
            items[index1].SetOrder(index1);
            items[index2].SetOrder(index2);
        }

        /// <summary>
        /// Writes the flattened sequence starting at array[index]; the array needs room for Count
        /// elements from that point.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            int i = 0;
            foreach (EnumItem item in this)
            {
                array.SetValue(item, index + i);
                ++i;
            }
        }

        /// <summary>
        /// Own items plus the recursive Count of each non-null derived enum, which is the length of
        /// the flattened sequence used by the indexer and IndexOf.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;

                if (items != null)
                    count += items.Count;
                if (derivedEnums != null)
                {
                    for (int i = derivedEnums.Count - 1; i >= 0; --i)
                    {
                        if (derivedEnums[i].IsNull())
                            continue;
                        count += derivedEnums[i].Count;
                    }
                }

                return count;
            }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Appends to this enum's own items, makes this enum the item's parent and sets the item's
        /// order to its new position.
        /// </summary>
        public void Add(EnumItem item)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            if (items == null)
                items = new List<EnumItem>();
            items.Add(item);
            item.SetParentEnum(this);
            item.SetOrder(items.Count - 1);
        }

        /// <summary>
        /// Prunes destroyed children first and then adds the enum once; adding the same enum a
        /// second time changes nothing.
        /// </summary>
        public void AddEnum(Enum item)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            if (derivedEnums == null)
                derivedEnums = new List<Enum>();
            CleanupDerivedEnums();
            if (!derivedEnums.Contains(item))
            {
                derivedEnums.Add(item);
                SetDirty();
            }
        }

        public void RemoveEnum(Enum item)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            if (derivedEnums == null)
                derivedEnums = new List<Enum>();
            CleanupDerivedEnums();
            if (derivedEnums.Contains(item))
            {
                derivedEnums.Remove(item);
                SetDirty();
            }
        }

        /// <summary>
        /// Unity's == also matches destroyed child assets, so those are pruned along with empty
        /// references; iterating backward keeps RemoveAt from shifting entries not yet visited.
        /// </summary>
        void CleanupDerivedEnums()
        {
            for (int i = derivedEnums.Count - 1; i >= 0; --i)
            {
                if (derivedEnums[i] == null)
                {
                    derivedEnums.RemoveAt(i);
                    SetDirty();
                }
            }
        }

        public int Add(object value)
        {
            Add((EnumItem) value);
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return Contains(value as EnumItem);
        }

        public void Clear()
        {
            items.Clear();
            derivedEnums.Clear();
            SetDirty();
        }

        public int IndexOf(object value)
        {
            return IndexOf(value as EnumItem);
        }

        public void Insert(int index, object value)
        {
            Insert(index, (EnumItem) value);
        }

        public void Remove(object value)
        {
            Remove((EnumItem) value);
        }

        /// <summary>
        /// Searches own items, then each non-null derived enum recursively; List.Contains goes
        /// through EnumItem.Equals, which compares guids.
        /// </summary>
        public bool Contains(EnumItem item)
        {
            if (items.Contains(item))
                return true;
            if (derivedEnums != null)
            {
                for (int i = 0; i < derivedEnums.Count; ++i)
                {
                    if (derivedEnums[i].IsNotNull() && derivedEnums[i].Contains(item))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches Name against this enum's own items only; items of derived enums are not
        /// searched.
        /// </summary>
        public bool Contains(string name)
        {
            return items.Any(i => i.Name == name);
        }

        /// <summary>
        /// Yields the flattened sequence lazily: own items first, then each non-null derived enum's
        /// full sequence in list order.
        /// </summary>
        public IEnumerator<EnumItem> GetEnumerator()
        {
            foreach (EnumItem item in items)
            {
                yield return item;
            }

            if (derivedEnums != null)
            {
                foreach (Enum derivedEnum in derivedEnums)
                {
                    if (derivedEnum.IsNull()) 
                        continue;
                    foreach (EnumItem item in derivedEnum)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the flattened position. Example: with 3 own items, child A holding 2 and child B
        /// holding 4, an item at index 1 in B gives 1 + 3 + 2 = 6. When the item is not found, the
        /// result is -1 from the last failed lookup.
        /// </summary>
        public int IndexOf(EnumItem item)
        {
            int index = items.IndexOf(item);
            if (index >= 0)
                return index;

            int startIndex = items.Count;

            if (derivedEnums != null)
            {
                for (int i = 0; i < derivedEnums.Count; ++i)
                {
                    if (derivedEnums[i].IsNull())
                        continue;
                    index = derivedEnums[i].IndexOf(item);
                    if (index >= 0)
                        return index + startIndex;
                    startIndex += derivedEnums[i].Count;
                }
            }
            return index;
        }

        /// <summary>
        /// Inserts into own items, then renumbers every own item so that order matches position.
        /// </summary>
        public void Insert(int index, EnumItem item)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();

            items.Insert(index, item);
            item.SetParentEnum(this);
            UpdateItemOrder();
        }

        /// <summary>
        /// Rewrites each own item's order to its list position and skips null slots; derived enums
        /// are left as they are.
        /// </summary>
        void UpdateItemOrder()
        {
            if (items == null || items.Count == 0)
                return;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null)
                    items[i].SetOrder(i);
            }
        }

        /// <summary>
        /// Removes only from own items and returns false if the item is not there.
        /// </summary>
        public bool Remove(EnumItem item)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            bool result = items.Remove(item);
            UpdateItemOrder();
            return result;
        }

        /// <summary>
        /// The index is flattened, so the removal can land in a derived enum's list.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            FindEnumListForIndex(ref index).RemoveAt(index);
            UpdateItemOrder();
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (EnumItem) value; }
        }

        /// <summary>
        /// Maps a flattened index to the list that holds it and rewrites index to the position
        /// inside that list. Example: with 3 own items, child A holding 2 and child B holding 4,
        /// index 6 becomes 3 after the own items and 1 after A, and then B resolves 1 within its
        /// own tree. Past the end it throws IndexOutOfRangeException naming the valid range.
        /// </summary>
        private List<EnumItem> FindEnumListForIndex(ref int index)
        {
            if (items != null && index < items.Count)
            {
                return items;
            }
            
            if(derivedEnums != null)
            {
                if (items != null)
                    index -= items.Count;
                for (int i = 0; i < derivedEnums.Count; i++)
                {
                    if (derivedEnums[i].IsNull())
                        continue;
                    if (index < derivedEnums[i].Count)
                    {
                        return derivedEnums[i].FindEnumListForIndex(ref index);
                    }

                    index -= derivedEnums[i].Count;
                }
            }

            throw new IndexOutOfRangeException("index: " + index + " out of range 0 - " + (Count - 1));
        }

        private void SetDirty()
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator) GetEnumerator();
        }

        /// <summary>
        /// Goes backward over the flattened sequence so each RemoveAt leaves the lower indices
        /// valid; with checkForUnityNulls set, an entry also counts when it compares equal to null.
        /// </summary>
        public void CleanupNullItems(bool checkForUnityNulls = false)
        {
            for (int i = Count - 1; i >= 0; --i)
            {
                if (this[i].IsNull() || (checkForUnityNulls && this[i] == null))
                {
                    RemoveAt(i);
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Only logs null entries in items and derivedEnums; CleanupNullItems and
        /// CleanupDerivedEnums are what remove them.
        /// </summary>
        protected virtual void OnValidate()
        {
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].IsNull())
                    Debug.LogError($"Enum \"{name}\" has null-items at index {i}", this);
            }

            for (var i = 0; i < derivedEnums.Count; i++)
            {
                if (derivedEnums[i].IsNull())
                    Debug.LogError($"Enum \"{name}\" has null-derivedEnums at index {i}", this);
            }
        }

        /// <summary>
        /// Sorts own items by the member's value, which must implement IComparable; equal values
        /// fall back to the existing order field. Orders are then rewritten to match the new
        /// positions, and each non-null derived enum is sorted the same way within its own list.
        /// </summary>
        public void SortBy(FieldOrPropertyInfo fieldInfo)
        {
            if (Application.isPlaying)
                throw new NotSupportedException();
            items.Sort((a, b) =>
                       {
                           var aComparable = (IComparable) fieldInfo.GetValue(a);
                           var bComparable = (IComparable) fieldInfo.GetValue(b);
                           var comparableResult = aComparable.CompareTo(bComparable);
                           if (comparableResult == 0)
                               return a.CompareTo(b);
                           return comparableResult;
                       });
            for (var i = 0; i < items.Count; i++)
            {
                items[i].SetOrder(i);
            }

            for (var i = 0; i < derivedEnums.Count; i++)
            {
                var enumToDelete = derivedEnums[i];
                if (enumToDelete == null)
                    continue;
                enumToDelete.SortBy(fieldInfo);
            }

            SetDirty();
        }
    }

    /// <summary>
    /// Typed view of an Enum whose items are EnumType; C# keeps a separate static instance for each
    /// closed type such as Enum&lt;Gun&gt;.
    /// </summary>
    public class Enum<EnumType> : Enum, IList<EnumType> where EnumType : EnumItem
    {
        protected static Enum<EnumType> instance;

        /// <summary>
        /// Records this asset as Values unless its base enum has the same runtime class, so child
        /// assets of that class do not replace their root. Any other asset becomes Values, and the
        /// last one enabled wins.
        /// </summary>
        protected virtual void OnEnable()
        {
            Debug.Log("OnEnable "+name);
            if (baseEnum != null && baseEnum.GetType() == GetType())
            {
                return;
            }

            instance = this;
        }

        /// <summary>
        /// Null until an asset of this closed type has run OnEnable.
        /// </summary>
        public static Enum<EnumType> Values
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Casts the flattened item to EnumType; the setter reaches the base setter, which throws
        /// NotSupportedException.
        /// </summary>
        public new EnumType this[int index]
        {
            get { return (EnumType)base[index]; }
            set { base[index] = value; }
        }

        public void Add(EnumType item)
        {
            base.Add(item);
        }

        public bool Contains(EnumType item)
        {
            return base.Contains(item);
        }

        public void CopyTo(EnumType[] array, int arrayIndex)
        {
            base.CopyTo(array, arrayIndex);
        }

        public int IndexOf(EnumType item)
        {
            return base.IndexOf(item);
        }

        public void Insert(int index, EnumType item)
        {
            base.Insert(index, item);
        }

        public bool Remove(EnumType item)
        {
            return base.Remove(item);
        }

        /// <summary>
        /// Wraps the base enumerator and casts each item, so a flattened item that is not an
        /// EnumType throws InvalidCastException.
        /// </summary>
        IEnumerator<EnumType> IEnumerable<EnumType>.GetEnumerator()
        {
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    yield return (EnumType)enumerator.Current;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
