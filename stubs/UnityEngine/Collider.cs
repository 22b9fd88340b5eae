// Stand-in for Unity's UnityEngine.Collider (engine: not rebuilt; shapes answer ray tests for real, no simulation).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// World-space box around the collider's local shape.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3(
                        (i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z)));
                return world;
            }
        }

        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        /// Ray test in local space: origin + t * direction with an unnormalized direction; gives t, the local
        /// normal and the triangle hit (-1 for shapes without triangles). A ray starting inside hits nothing.
        internal virtual bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal, out int triangle)
        {
            t = 0f; normal = Vector3.zero; triangle = -1;
            return false;
        }

        /// World-space ray test against this collider alone.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 origin = toLocal.MultiplyPoint3x4(ray.origin);
            Vector3 direction = toLocal.MultiplyVector(ray.direction);
            if (!RaycastLocal(origin, direction, out float t, out Vector3 localNormal, out int triangle) || t > maxDistance)
                return false;
            Vector3 normal = toLocal.transpose.MultiplyVector(localNormal).normalized;
            hitInfo = new RaycastHit(this, ray.GetPoint(t), normal, t, triangle);
            return true;
        }
    }
}
