// Stand-in for Unity's UnityEngine.CircleCollider2D (engine: not rebuilt): a circle for the 2D overlap tests.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool IsCircle => true;
        internal override Vector2 Extents => new Vector2(radius * Mathf.Max(WorldScale.x, WorldScale.y), 0f);
        internal override float Inertia(float mass) => 0.5f * mass * Extents.x * Extents.x;
    }
}
