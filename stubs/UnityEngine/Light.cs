// Stand-in for Unity's UnityEngine.Light (engine: not rebuilt; holds its settings, lights nothing).
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }
}
