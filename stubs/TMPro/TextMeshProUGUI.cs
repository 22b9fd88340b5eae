// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (outside library: not rebuilt): the UI text component.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
