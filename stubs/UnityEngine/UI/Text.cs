// Stand-in for Unity's UnityEngine.UI.Text (engine: not rebuilt; keeps its text and settings, draws nothing).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value ?? ""; }
        public Font font { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }
}
