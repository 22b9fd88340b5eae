/*
 * Enum item for a window group, carrying an editor-set history mode exposed read-only.
 */
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
    public class WindowGroup : EnumItem
    {
        [SerializeField]
        private HistoryMode historyMode;
        public HistoryMode HistoryMode { get { return historyMode; } }
    }
}
