// Stand-in for Unity's UnityEngine.MeshCollider (engine: not rebuilt; holds the mesh, no physics).
namespace UnityEngine
{
    public class MeshCollider : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
