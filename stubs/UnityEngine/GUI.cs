// Stand-in for Unity's immediate-mode GUI and GUILayout (engine: not rebuilt; there is no screen, so nothing is drawn).
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        // Nobody taps a screen that is not there.
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => false;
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
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption { expandWidth = expand };
        public static GUILayoutOption Height(float height) => new GUILayoutOption { height = height };
    }

    public sealed class GUILayoutOption
    {
        internal bool expandWidth;
        internal float height;
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public static class GUILayoutUtility
    {
        // No layout pass: the rect sits at the origin, screen-wide when asked to expand, as tall as asked.
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            var rect = new Rect();
            foreach (var option in options)
            {
                if (option.expandWidth) rect.width = Screen.width;
                if (option.height > 0) rect.height = option.height;
            }
            return rect;
        }
    }
}
