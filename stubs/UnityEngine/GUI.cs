// Stand-in for Unity's immediate-mode GUI and GUILayout (engine: not rebuilt; there is no screen, so nothing is drawn).
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void Label(string text) { }
        public static void Label(string text, GUIStyle style) { }
    }
}
