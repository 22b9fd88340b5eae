using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// UI graphic helpers the engine lacks, in the engine's namespace so every script sees them.
	/// </summary>
	public static class GraphicExtensions
	{
		/// <summary>
		/// Keeps the colour and sets only its opacity.
		/// </summary>
		public static void SetAlpha(this Graphic graphic, float alpha)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
