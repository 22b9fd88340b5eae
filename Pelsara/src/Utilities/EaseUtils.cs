namespace Pelsara.Utilities
{
	public static class EaseUtils
	{
		/// <summary>
		/// Quadratic ease in and out over 0..1: slow at both ends, 0.5 at the middle.
		/// </summary>
		public static float InOutQuad(float t)
		{
			return t < 0.5f ? 2.0f * t * t : 1.0f - 2.0f * (1.0f - t) * (1.0f - t);
		}
	}
}
