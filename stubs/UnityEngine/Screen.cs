// Stand-in for Unity's UnityEngine.Screen (engine: not rebuilt): a portrait phone screen; a host may set the size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
