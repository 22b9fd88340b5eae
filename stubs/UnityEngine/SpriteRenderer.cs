// Stand-in for Unity's UnityEngine.SpriteRenderer (engine: not rebuilt; draws nothing): its bounds are the sprite's size.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds => sprite != null
            ? new Bounds(Vector3.zero, new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0f))
            : new Bounds(Vector3.zero, Vector3.zero);
    }
}
