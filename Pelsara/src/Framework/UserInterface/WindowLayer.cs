using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// An enum entry for a drawing layer; a later entry draws on top and opening a window closes
    /// the windows on higher layers.
    /// </summary>
    public class WindowLayer : EnumItem
    {
        [SerializeField]
        private HistoryMode historyMode;
        public HistoryMode HistoryMode { get { return historyMode; } }

        /// <summary>
        /// The position in the layer list, which is also the sort order used by CompareTo.
        /// </summary>
        public int Order { get { return order; } }

        static WindowLayers values;
        public static WindowLayers Values
        {
            get
            {
                if (values == null)
                    values = (WindowLayers)EnumRegistry.GetEnum("e6295f9d7c0440b884344133ac3b2a4e");

                return values;
            }
        }

        static WindowLayer _default;
        public static WindowLayer Default
        {
            get
            {
                if (_default == null && Values != null)
                    _default = (WindowLayer)Values.GetEnumItem("7f082093e5234328aff366ad9a848a2e");

                return _default;
            }
        }
    }
}
