// Stand-in for Unity's UnityEngine.MeshCollider (engine: not rebuilt; ray tests against the mesh's triangles for real).
namespace UnityEngine
{
    /// <summary>
    /// Rays are tested per triangle in local space, skipping triangles not facing the ray, and the
    /// nearest hit wins.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : base.LocalBounds;

        /// The nearest triangle facing the ray (clockwise seen from its front, as Unity winds them).
        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float t, out Vector3 normal, out int triangle)
        {
            t = float.PositiveInfinity; normal = Vector3.zero; triangle = -1;
            if (sharedMesh == null) return false;
            Vector3[] v = sharedMesh.vertices;
            int[] tris = sharedMesh.triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = v[tris[i]], e1 = v[tris[i + 1]] - a, e2 = v[tris[i + 2]] - a, face = Vector3.Cross(e1, e2);
                if (Vector3.Dot(face, direction) >= 0f) continue;
                Vector3 p = Vector3.Cross(direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Mathf.Abs(det) < 1e-12f) continue;
                Vector3 s = origin - a;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (u < 0f || w < 0f || u + w > 1f || d < 0f || d >= t) continue;
                t = d;
                triangle = i / 3;
                normal = face;
            }
            return triangle >= 0;
        }
    }
}
