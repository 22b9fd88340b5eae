// Stand-in for Unity's UnityEngine.Sprite (engine: not rebuilt; a blank placeholder over a texture).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
    }
}
