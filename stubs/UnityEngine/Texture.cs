// Stand-in for Unity's UnityEngine.Texture and Texture2D (engine: not rebuilt; blank images that keep their size).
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
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
