// Stand-in for Unity's UnityEngine.Renderer (engine: not rebuilt; holds its material, draws nothing).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
        public bool enabled { get; set; } = true;
    }
}
