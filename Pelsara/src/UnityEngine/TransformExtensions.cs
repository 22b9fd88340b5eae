namespace UnityEngine
{
	/// <summary>
	/// Transform helpers the engine lacks, in the engine's namespace so every script sees them.
	/// </summary>
	public static class TransformExtensions
	{
		/// <summary>
		/// Puts the transform at its parent's origin: zero position, no rotation, unit scale.
		/// </summary>
		public static void ResetLocal(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}
	}
}
