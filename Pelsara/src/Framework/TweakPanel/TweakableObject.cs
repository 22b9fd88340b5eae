/*
 * Builds a registered object's panel entry once, when it is constructed: the category and title
 * setting come from the class attribute, and the fields and actions come from reflecting over the
 * object's type and every base type. Title is read again on each access, so it follows the
 * target's current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace Pelsara.Framework.TweakPanel {
	/// <summary>
	/// A registered object's panel entry: its category, title, [TweakableField] members and [TweakAction] methods
	/// (those of base classes too) and actions added through TweakPanel.AddTweakAction.
	/// </summary>
	public class TweakableObject {
		/// <summary>
		/// DeclaredOnly together with the walk up BaseType visits each level's own members once,
		/// private ones included, instead of listing inherited members repeatedly.
		/// </summary>
		private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public readonly object Target;
		public readonly string Category;
		public readonly List<TweakableMember> Fields = new List<TweakableMember>();
		public readonly List<TweakableAction> Actions = new List<TweakableAction>();
		private readonly string titleProperty;

		public TweakableObject(object target) {
			Target = target;
			var attribute = (TweakableClassAttribute)Attribute.GetCustomAttribute(target.GetType(), typeof(TweakableClassAttribute));
			// Without a class attribute the entry goes under "General" and the title falls back to
			// ToString.
			Category = attribute != null ? attribute.Category : "General";
			titleProperty = attribute != null ? attribute.TitleProperty : null;
			for (var type = target.GetType(); type != null; type = type.BaseType) {
				foreach (var member in type.GetMembers(MemberFlags)) {
					var field = member.GetCustomAttribute<TweakableFieldAttribute>();
					if (field != null) {
						Fields.Add(new TweakableMember(target, member, field.Flags));
					}
					var action = member.GetCustomAttribute<TweakActionAttribute>();
					var method = member as MethodInfo;
					// All is true for an empty parameter list, so parameterless methods pass; a
					// method with any required parameter is left out.
					if (action != null && method.GetParameters().All(p => p.IsOptional)) {
						// Default values are read once here and reused on every press of the
						// button.
						var arguments = method.GetParameters().Select(p => p.DefaultValue).ToArray();
						Actions.Add(new TweakableAction(action.Caption ?? method.Name, () => method.Invoke(target, arguments), action.DoAfterAction));
					}
				}
			}
		}

		public string Title {
			get {
				if (string.IsNullOrEmpty(titleProperty)) {
					return Target.ToString();
				}
				var property = Target.GetType().GetProperty(titleProperty, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A name that matches no property is returned as the title itself; a null property
				// value becomes an empty string through Convert.ToString.
				return property != null ? Convert.ToString(property.GetValue(Target)) : titleProperty;
			}
		}

		public TweakableMember GetField(string name) {
			// The most derived type is scanned first, so when names repeat the derived member is
			// found.
			return Fields.FirstOrDefault(f => f.Name == name);
		}

		public TweakableAction GetAction(string name) {
			return Actions.FirstOrDefault(a => a.Name == name);
		}
	}
}
