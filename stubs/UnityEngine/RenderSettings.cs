// Stand-in for Unity's UnityEngine.RenderSettings (engine: not rebuilt; holds the scene's settings, renders nothing).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
