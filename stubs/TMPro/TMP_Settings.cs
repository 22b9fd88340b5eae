// Stand-in for TextMesh Pro's TMPro.TMP_Settings (outside library: not rebuilt; only the line breaking rules).
using System.Collections.Generic;

namespace TMPro
{
    public class TMP_Settings
    {
        public class LineBreakingTable
        {
            public Dictionary<int, char> leadingCharacters = new Dictionary<int, char>();
        }

        public static LineBreakingTable linebreakingRules { get; } = new LineBreakingTable();
    }
}
