// Stand-in for Unity's UnityEngine.Screen (engine: not rebuilt): a portrait phone screen; a host may set the size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        /// Pixels per inch of a common phone screen.
        public static float dpi { get; set; } = 420f;
    }
}
