// Stand-in for TextMesh Pro's TMPro.FontStyles (outside library: not rebuilt).
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16 }
}
