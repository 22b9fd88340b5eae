using System.Collections.Generic;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// One GUI per item, spawned from the template under this object and found by item ID. An
    /// optional item GUI that cannot show stays hidden.
    /// </summary>
    public class ItemDictionaryGUI<TItemID, TItemGUI> : MonoBehaviour where TItemGUI : Component, IItemGUI<TItemID>
    {
        [SerializeField]
        private TItemGUI itemGUITemplate = null;

        protected Dictionary<TItemID, TItemGUI> Items { get; } = new Dictionary<TItemID, TItemGUI>();

        /// <summary>
        /// Replaces the shown GUIs with one for each of the given items.
        /// </summary>
        public void Populate(IEnumerable<TItemID> itemIDs)
        {
            Clear();
            foreach (TItemID itemID in itemIDs)
            {
                TItemGUI itemGUI = SimplePool.Spawn(itemGUITemplate, transform);
                itemGUI.Initialize(itemID);
                var optionalItemGUI = itemGUI as IOptionalItemGUI<TItemID>;
                itemGUI.gameObject.SetActive(optionalItemGUI == null || optionalItemGUI.CanShow);
                Items[itemID] = itemGUI;
            }
        }

        public void Clear()
        {
            foreach (TItemGUI itemGUI in Items.Values)
            {
                SimplePool.Despawn(itemGUI);
            }
            Items.Clear();
        }
    }
}
