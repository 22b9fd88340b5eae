using TMPro;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    public static class TextAnchorExtensions
    {
        /// <summary>
        /// The TextMesh Pro alignment for a Unity text anchor; aligned to the capline, the text keeps
        /// its horizontal alignment and sits on the capline instead of its row.
        /// </summary>
        public static TextAlignmentOptions ToTMPTextAlignmentOptions(this TextAnchor anchor, bool alignToCapline)
        {
            int column = (int)anchor % 3;
            int horizontal = column == 0 ? 1 : column == 1 ? 2 : 4;
            int vertical = alignToCapline ? 8192 : 256 << ((int)anchor / 3);
            return (TextAlignmentOptions)(horizontal | vertical);
        }
    }
}
