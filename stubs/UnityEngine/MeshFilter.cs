// Stand-in for Unity's UnityEngine.MeshFilter (engine: not rebuilt; plain working replacement).
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
