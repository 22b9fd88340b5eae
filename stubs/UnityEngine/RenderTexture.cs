// Stand-in for Unity's UnityEngine.RenderTexture (engine: not rebuilt): an RGBA image in memory that cameras clear.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        byte[] pixels;
        public int depth { get; set; }
        /// Made again on first use after Release, as Unity recreates a released texture when it is drawn to.
        internal byte[] Pixels => pixels ??= new byte[width * height * 4];

        /// Frees the image memory; the contents are lost.
        public void Release() => pixels = null;

        /// The texture ReadPixels reads from.
        public static RenderTexture active { get; set; }
    }
}
