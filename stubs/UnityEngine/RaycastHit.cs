// Stand-in for Unity's UnityEngine.RaycastHit (engine: not rebuilt; filled by Physics.Raycast).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance, int triangleIndex)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
            this.triangleIndex = triangleIndex;
        }

        public Collider collider { get; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// Index of the triangle hit on a MeshCollider; -1 for other shapes.
        public int triangleIndex { get; }
        public Transform transform => collider != null ? collider.transform : null;
    }
}
