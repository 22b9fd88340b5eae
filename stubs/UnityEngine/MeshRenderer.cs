// Stand-in for Unity's UnityEngine.MeshRenderer (engine: not rebuilt; plain working replacement).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
