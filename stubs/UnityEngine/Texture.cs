// Stand-in for Unity's UnityEngine.Texture and Texture2D (engine: not rebuilt; images kept as RGBA bytes in memory).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Texture2D() { }
        static Texture2D white;
        public static Texture2D whiteTexture => white == null ? (white = new Texture2D(4, 4)) : white;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        byte[] pixels;
        /// RGBA bytes, rows from the bottom up as Unity orders pixels; they live in memory only.
        internal byte[] Pixels => pixels ??= new byte[width * height * 4];

        internal void SetPixelData(int newWidth, int newHeight, byte[] rgba)
        {
            width = newWidth;
            height = newHeight;
            pixels = rgba;
        }

        /// Copies a block of the active render texture (black where there is none) to destX, destY.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    bool inside = from != null && sx >= 0 && sy >= 0 && sx < from.width && sy < from.height;
                    for (int c = 0; c < 4; c++)
                        Pixels[(dy * width + dx) * 4 + c] = inside ? from.Pixels[(sy * from.width + sx) * 4 + c] : (byte)(c == 3 ? 255 : 0);
                }
        }

        /// The pixels are already where encoding and drawing read them: there is no graphics card to upload to.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }
}
