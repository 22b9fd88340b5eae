// Stand-in for Unity's UnityEngine.CanvasRenderer (engine: not rebuilt; the component a UI graphic draws through, here it
// draws nothing).
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
    }
}
