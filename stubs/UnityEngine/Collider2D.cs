// Stand-in for Unity's UnityEngine.Collider2D (engine: not rebuilt): a 2D shape in the x-y plane of its transform that
// Physics2D tests for overlaps (trigger messages); no collision response.
namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        internal Collider2D() => Physics2D.Ensure();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// World centre, half extents of the box (x, y) or the radius (x), and the turn about z in radians.
        internal Vector2 Center => transform.TransformPoint(offset);
        internal float Angle => transform.eulerAngles.z * Mathf.Deg2Rad;
        internal abstract bool IsCircle { get; }
        internal abstract Vector2 Extents { get; }
        internal abstract float Inertia(float mass);

        internal Vector2 WorldScale => new Vector2(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));

        public bool OverlapPoint(Vector2 point) => Physics2D.Overlaps(this, point);
    }
}
