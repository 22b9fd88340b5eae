// Stand-in for TextMesh Pro's TMPro.ShaderUtilities (outside library: not rebuilt; only the shader property ids used).
using UnityEngine;

namespace TMPro
{
    public static class ShaderUtilities
    {
        public static readonly int ID_OutlineColor = Material.PropertyToID("_OutlineColor");
    }
}
