namespace UnityEngine
{
	/// <summary>
	/// Hierarchy helpers the engine lacks, in the engine's namespace so every script sees them.
	/// </summary>
	public static class HierarchyExtensions
	{
		/// <summary>
		/// The direct children, in order.
		/// </summary>
		public static Transform[] GetChildren(this Transform transform)
		{
			Transform[] children = new Transform[transform.childCount];
			for (int i = 0; i < children.Length; i++)
				children[i] = transform.GetChild(i);
			return children;
		}

		public static void DestroyAllChildren(this Transform transform)
		{
			for (int i = transform.childCount - 1; i >= 0; i--)
				Object.Destroy(transform.GetChild(i).gameObject);
		}

		/// <summary>
		/// A prefab asset belongs to no loaded scene.
		/// </summary>
		public static bool IsPrefab(this GameObject gameObject)
		{
			return !gameObject.scene.IsValid();
		}

		/// <summary>
		/// Puts the object and everything below it, inactive parts too, on the layer.
		/// </summary>
		public static void SetLayerRecursive(this GameObject gameObject, int layer)
		{
			foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
				child.gameObject.layer = layer;
		}
	}
}
