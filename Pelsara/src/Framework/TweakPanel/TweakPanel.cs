using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Pelsara.Framework.TweakPanel {
	/// <summary>
	/// The registry behind the debug tweak panel: registered objects with their tweakable fields and actions.
	/// </summary>
	public static class TweakPanel {
		private static readonly List<TweakableObject> objects = new List<TweakableObject>();

		/// <summary>
		/// Only development builds have the panel; callers skip registering otherwise.
		/// </summary>
		public static bool BuildHasTweakPanel { get { return Debug.isDebugBuild; } }

		public static IList<TweakableObject> Objects { get { return objects.AsReadOnly(); } }

		public static TweakableObject Find(object instance) {
			return objects.FirstOrDefault(o => ReferenceEquals(o.Target, instance));
		}

		public static IEnumerable<TweakableObject> GetCategory(string category) {
			return objects.Where(o => o.Category == category);
		}

		/// <summary>
		/// A second registration of the same instance is ignored.
		/// </summary>
		public static void RegisterTweakableObject(object instance) {
			if (instance != null && Find(instance) == null) {
				objects.Add(new TweakableObject(instance));
			}
		}

		public static void UnregisterTweakableObject(object instance) {
			objects.RemoveAll(o => ReferenceEquals(o.Target, instance));
		}

		/// <summary>
		/// Adds an action to target's entry, registering target first when it is not yet.
		/// </summary>
		public static void AddTweakAction(object target, Action action, string name, DoAfterAction doAfterAction = DoAfterAction.Refresh) {
			RegisterTweakableObject(target);
			Find(target).Actions.Add(new TweakableAction(name, action, doAfterAction));
		}
	}
}
