// Stand-in for Unity's UnityEngine.SphereCollider (engine: not rebuilt; ray test done for real).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * (radius * 2f));

        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal, out int triangle)
        {
            triangle = -1;
            Vector3 offset = origin - center;
            float a = Vector3.Dot(direction, direction), b = Vector3.Dot(offset, direction), c = Vector3.Dot(offset, offset) - radius * radius;
            float discriminant = b * b - a * c;
            t = (-b - Mathf.Sqrt(Mathf.Max(0f, discriminant))) / a;
            normal = offset + direction * t;
            return discriminant >= 0f && c > 0f && t >= 0f;
        }
    }
}
