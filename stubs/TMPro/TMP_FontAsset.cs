// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset (outside library: not rebuilt; a font asset without glyph data).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
