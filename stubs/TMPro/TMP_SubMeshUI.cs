// Stand-in for TextMesh Pro's TMPro.TMP_SubMeshUI (outside library: not rebuilt): the child graphic drawing a text's
// fallback-font characters; it links back to its text in the private field m_TextComponent, as in TextMesh Pro.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_SubMeshUI : MaskableGraphic
    {
        TMP_Text m_TextComponent;

        public TMP_Text textComponent => m_TextComponent;
    }
}
