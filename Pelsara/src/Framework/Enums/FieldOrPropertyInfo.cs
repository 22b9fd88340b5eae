/*
 * Wraps either a PropertyInfo or a FieldInfo behind one GetValue and one DisplayName, so code such
 * as Enum.SortBy can read a member without knowing which kind it is. Implicit conversions let
 * callers pass either reflection object directly. Equality and hashing use only the lowercased
 * member name, so a field and a property whose names differ only in case count as the same member.
 */
namespace Pelsara.Framework.Enums
{
    using System.Reflection;
    using Utilities;
    
    public class FieldOrPropertyInfo
    {
        private readonly PropertyInfo propertyInfo;
        private readonly FieldInfo fieldInfo;

        /// <summary>
        /// Lowercased with the invariant culture so comparisons do not depend on the current
        /// locale.
        /// </summary>
        private readonly string name;

        public FieldOrPropertyInfo(PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
            fieldInfo = null;
            name = propertyInfo.Name.ToLowerInvariant();
        }

        public FieldOrPropertyInfo(FieldInfo fieldInfo)
        {
            this.propertyInfo = null;
            this.fieldInfo = fieldInfo;
            this.name = fieldInfo.Name.ToLowerInvariant();
        }

        public string DisplayName
        {
            get
            {
                if(propertyInfo != null)
                    return propertyInfo.Name.GetHumanReadableText();
                return fieldInfo.Name.GetHumanReadableText();
            }
        }


        /// <summary>
        /// Reads the property through its getter with no index arguments, or reads the field
        /// directly.
        /// </summary>
        public object GetValue(object target)
        {
            if(propertyInfo != null)
                return propertyInfo.GetValue(target, null);
            return fieldInfo.GetValue(target);
        }

        public static implicit operator FieldOrPropertyInfo(PropertyInfo propertyInfo)
        {
            return new FieldOrPropertyInfo(propertyInfo);
        }

        public static implicit operator FieldOrPropertyInfo(FieldInfo fieldInfo)
        {
            return new FieldOrPropertyInfo(fieldInfo);
        }

        protected bool Equals(FieldOrPropertyInfo other)
        {
            return string.Equals(name, other.name);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // Objects of different runtime types are never equal, even when their names match.
            if(obj.GetType() != GetType())
                return false;
            return Equals((FieldOrPropertyInfo)obj);
        }

        public override int GetHashCode()
        {
            return name?.GetHashCode() ?? 0;
        }
    }
}
