// Stand-in for Unity's UnityEngine.Font (engine: not rebuilt; an asset reference without glyph data).
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
