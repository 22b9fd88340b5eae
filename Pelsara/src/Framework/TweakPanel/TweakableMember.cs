/*
 * Wraps one field or property of a target object so the panel can read and write it through
 * reflection.
 */
using System;
using System.Reflection;
namespace Pelsara.Framework.TweakPanel {
	/// <summary>
	/// A [TweakableField] field or property of a registered object, read and written on that object.
	/// </summary>
	public class TweakableMember {
		public readonly string Name;
		public readonly bool ReadOnly;
		private readonly object target;
		private readonly FieldInfo field;
		private readonly PropertyInfo property;

		public TweakableMember(object target, MemberInfo member, TweakFlag flags) {
			this.target = target;
			Name = member.Name;
			field = member as FieldInfo;
			property = member as PropertyInfo;
			// A property without a setter is read-only even when its flags allow editing.
			ReadOnly = (flags & TweakFlag.ReadOnly) != 0 || (property != null && property.SetMethod == null);
		}

		public object Value {
			// The member must be a field or a property; anything else leaves both null.
			get { return field != null ? field.GetValue(target) : property.GetValue(target); }
			set {
				if (ReadOnly) {
					// Writing a read-only member throws instead of being silently ignored.
					throw new InvalidOperationException(Name + " is read-only in the tweak panel");
				}
				if (field != null) {
					field.SetValue(target, value);
				} else {
					property.SetValue(target, value);
				}
			}
		}
	}
}
