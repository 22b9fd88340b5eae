using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Render-bounds helpers the engine lacks, in the engine's namespace so every script sees them.
	/// </summary>
	public static class RendererBoundsExtensions
	{
		/// <summary>
		/// The world box around the renderers of the object and its children; an empty box at the
		/// object's position when it has none.
		/// </summary>
		public static Bounds GetBoundsBasedOnRenderers(this GameObject gameObject, bool includeInactive = false)
		{
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(includeInactive);
			if (renderers.Length == 0)
				return new Bounds(gameObject.transform.position, Vector3.zero);

			Bounds bounds = renderers[0].bounds;
			foreach (Renderer renderer in renderers.Skip(1))
				bounds.Encapsulate(renderer.bounds);
			return bounds;
		}

		/// <summary>
		/// Adds a box collider fitted to the render bounds, in the object's own space.
		/// </summary>
		public static BoxCollider AddBoxColliderBasedOnRenderBounds(this GameObject gameObject)
		{
			Bounds bounds = gameObject.GetBoundsBasedOnRenderers();
			Transform transform = gameObject.transform;
			BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
			Vector3 scale = transform.lossyScale;
			boxCollider.center = transform.InverseTransformPoint(bounds.center);
			boxCollider.size = new Vector3(bounds.size.x / Mathf.Max(Mathf.Abs(scale.x), 1e-6f),
				bounds.size.y / Mathf.Max(Mathf.Abs(scale.y), 1e-6f), bounds.size.z / Mathf.Max(Mathf.Abs(scale.z), 1e-6f));
			return boxCollider;
		}
	}
}
