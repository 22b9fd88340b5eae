// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer (engine: not rebuilt; BakeMesh skins the vertices on the CPU).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        /// Culling box in the renderer's local space.
        public Bounds localBounds { get; set; }

        /// Writes the mesh as posed now by its bones into the renderer's local space; without skinning data, a copy.
        public void BakeMesh(Mesh mesh)
        {
            mesh.Clear();
            if (sharedMesh == null) return;
            Vector3[] vertices = sharedMesh.vertices, normals = sharedMesh.normals;
            BoneWeight[] weights = sharedMesh.boneWeights;
            Matrix4x4[] bindposes = sharedMesh.bindposes;
            if (weights.Length == vertices.Length && bones.Length > 0 && bindposes.Length == bones.Length)
            {
                Matrix4x4[] skin = new Matrix4x4[bones.Length];
                for (int b = 0; b < bones.Length; b++)
                    skin[b] = transform.worldToLocalMatrix * bones[b].localToWorldMatrix * bindposes[b];
                for (int i = 0; i < vertices.Length; i++)
                {
                    BoneWeight w = weights[i];
                    Vector3 v = vertices[i];
                    vertices[i] = skin[w.boneIndex0].MultiplyPoint3x4(v) * w.weight0 + skin[w.boneIndex1].MultiplyPoint3x4(v) * w.weight1
                        + skin[w.boneIndex2].MultiplyPoint3x4(v) * w.weight2 + skin[w.boneIndex3].MultiplyPoint3x4(v) * w.weight3;
                    if (normals.Length == vertices.Length)
                        normals[i] = (skin[w.boneIndex0].MultiplyVector(normals[i]) * w.weight0 + skin[w.boneIndex1].MultiplyVector(normals[i]) * w.weight1
                            + skin[w.boneIndex2].MultiplyVector(normals[i]) * w.weight2 + skin[w.boneIndex3].MultiplyVector(normals[i]) * w.weight3).normalized;
                }
            }
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.triangles = sharedMesh.triangles;
        }
    }
}
