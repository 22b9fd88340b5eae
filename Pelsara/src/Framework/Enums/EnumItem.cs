/*
 * Base asset type for enum members. Each item records its parent Enum, its position (order) in
 * that enum's own list, and a lazily created guid. Identity is the guid: Equals, == and
 * GetHashCode all go through EnumItemGuid, so two item objects with the same guid compare equal.
 * Names come from the asset name, and adding the prefix of ancestor enum names gives the full,
 * popup and code identifier names.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;

namespace Pelsara.Framework.Enums
{
    using UnityEngine;

    public class EnumItem : ScriptableObject, IComparable<EnumItem>
    {
        [SerializeField]
        [Hide]
        private Enum parentEnum;
        [SerializeField] 
        [Hide]
        protected int order;
        [SerializeField]
        [Hide]
        private string guid;
        [NonSerialized]
        private DateTime guidLastUpdated;

        [SerializeField]
        [Hide]
        private string name;

        public string EnumItemGuid
        {
            get
            {
                if (string.IsNullOrEmpty(guid))
                {
                    guid = Guid.NewGuid().ToString();
                }

                return guid;
            }
        }

        public Enum ParentEnum
        {
            get { return parentEnum; }
        }

        /// <summary>
        /// Enum calls this when items are added, inserted, swapped, removed or sorted; order is
        /// what CompareTo compares.
        /// </summary>
        internal void SetOrder(int order)
        {
            if(this.order != order) {
                this.order = order;

            }
        }

        internal void SetParentEnum(Enum parentEnum)
        {
            if(parentEnum != this.parentEnum) {
                this.parentEnum = parentEnum;

            }
        }
        
        internal void SetEnumItemGuid(Enum parentEnum)
        {
            if(parentEnum != this.parentEnum) {
                this.parentEnum = parentEnum;

            }
        }

        /// <inheritdoc />
        public int CompareTo(EnumItem other)
        {
            return this.order.CompareTo(other.order);
        }

        public string Prefix
        {
            get { return GetPrefix(null); }
        }

        /// <summary>
        /// Walks up from the parent enum, prepending the name of each enum that has a base, so the
        /// root's name is never included and reaching fromBaseEnum stops the walk. Example: an item
        /// in Rifles under Guns under Weapons gets "Guns/Rifles/", and a root item gets an empty
        /// string.
        /// </summary>
        public string GetPrefix(Enum fromBaseEnum)
        {
            string prefix = string.Empty;
            Enum currentParent = parentEnum;
            while(currentParent != null && currentParent.BaseEnum != null && currentParent != fromBaseEnum)
            {
                prefix = currentParent.name + "/" + prefix;
                currentParent = currentParent.BaseEnum;

            }

            return prefix;
        }

        /// <summary>
        /// Copies the asset name into the serialized field on first read and keeps it from then on;
        /// the setter always throws.
        /// </summary>
        public string Name
        {
            get
            {
                if(string.IsNullOrEmpty(name))
                {
                    name = base.name;
                }
                return name;
            }
            set { throw new InvalidOperationException("Cannot change name at runtime"); }
        }

        public string FullName { get { return Prefix + Name; } }

        public string GetIdentifierName(Enum fromBaseEnum, EnumItemIdentifierType identifierType)
        {
            // Slashes become underscores, so "Guns/Rifles/M1" becomes "Guns_Rifles_M1"; a Field
            // name of "default" gets a leading underscore because default is a C# keyword.
            var name = (GetPrefix(fromBaseEnum) + Name).Replace('/', '_');
            switch (identifierType)
            {
                case EnumItemIdentifierType.Field:
                {
                    name = name.FirstToLower();
                    if (name == "default") name = "_default";
                    return name;
                }
                case EnumItemIdentifierType.Property:
                    return name.FirstToUpper();
                default:
                    throw new ArgumentOutOfRangeException("identifierType", identifierType, null);
            }
        }

        public string GetPopupName(Enum fromBaseEnum)
        {
            return GetPrefix(fromBaseEnum) + Name;
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object o)
        {
            EnumItem item = o as EnumItem;
            // item == null goes through the operator below, which settles a null side with
            // ReferenceEquals, so it does not call back into Equals.
            if(item == null)
                return false;
            return item.EnumItemGuid.Equals(this.EnumItemGuid);
        }

        public static bool operator ==(EnumItem left, EnumItem right)
        {
            if(ReferenceEquals(left, right))
                return true;
            if(ReferenceEquals(left, null))
                return false;

            if(ReferenceEquals(right, null))
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(EnumItem left, EnumItem right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Hashes the guid, matching Equals; reading it creates the guid if there is none yet.
        /// </summary>
        public override int GetHashCode()
        {
            return EnumItemGuid.GetHashCode();
        }

        public virtual void OnValidate()
        {
        }
    }
}
