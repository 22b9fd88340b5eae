// Stand-in for Unity's UnityEngine.BoxCollider2D (engine: not rebuilt): a turned box for the 2D overlap tests.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool IsCircle => false;
        internal override Vector2 Extents => new Vector2(size.x * WorldScale.x, size.y * WorldScale.y) * 0.5f;
        internal override float Inertia(float mass) => mass * (Extents.x * Extents.x + Extents.y * Extents.y) / 3f;
    }
}
