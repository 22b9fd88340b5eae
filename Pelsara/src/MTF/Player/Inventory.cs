using System;
using System.Collections.Generic;
using Pelsara.MTF.Items;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The items the player owns, saved with the player data. An item not yet in the inventory
    /// enters it with its initial owned count from its sheet.
    /// </summary>
    [Serializable]
    public class Inventory
    {
        [SerializeField] private List<ItemInInventory> items = new List<ItemInInventory>();

        public ItemInInventory this[Item item]
        {
            get
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].Item == item)
                        return items[i];
                }

                var itemInInventory = new ItemInInventory(item, item.InitialOwnedCount);
                items.Add(itemInInventory);
                return itemInInventory;
            }
        }
    }
}
