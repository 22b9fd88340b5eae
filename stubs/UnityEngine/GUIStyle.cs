// Stand-in for Unity's UnityEngine.GUIStyle, GUIStyleState and FontStyle (engine: not rebuilt; keeps its values,
// nothing is drawn).
namespace UnityEngine
{
    /// <summary>
    /// Styles carry only alignment, font size, font style and normal text colour, far fewer
    /// settings than Unity's.
    /// </summary>
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public static GUIStyle none => new GUIStyle();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            normal.textColor = other.normal.textColor;
        }

        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }
}
