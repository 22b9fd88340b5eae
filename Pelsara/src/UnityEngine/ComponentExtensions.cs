using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Component lookups the engine lacks, in the engine's namespace so every script sees them.
	/// </summary>
	public static class ComponentExtensions
	{
		public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			return component != null ? component : gameObject.AddComponent<T>();
		}

		/// <summary>
		/// Like GetComponentsInChildren, but does not descend into children holding a TLimit
		/// component, e.g. a window nested in another window.
		/// </summary>
		public static T[] GetComponentsInChildrenWithLimit<T, TLimit>(this Component component, bool includeInactive)
		{
			List<T> result = new List<T>();
			AddComponentsWithLimit<T, TLimit>(component.transform, includeInactive, result);
			return result.ToArray();
		}

		private static void AddComponentsWithLimit<T, TLimit>(Transform transform, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !transform.gameObject.activeInHierarchy)
				return;

			result.AddRange(transform.GetComponents<T>());

			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (child.GetComponent<TLimit>() == null)
					AddComponentsWithLimit<T, TLimit>(child, includeInactive, result);
			}
		}
	}
}
