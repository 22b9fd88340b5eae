using System;
using Pelsara.Framework.Services;
using Pelsara.MTF.Items;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// How many of one item the player owns.
    /// </summary>
    [Serializable]
    public class ItemInInventory
    {
        [SerializeField] private Item item;
        [SerializeField] private int count;

        public ItemInInventory(Item item, int count)
        {
            this.item = item;
            this.count = count;
        }

        public Item Item => item;
        public int Count => count;

        public void Add(int amount)
        {
            count += amount;
            Services.SaveFileService.SetDirty();
        }

        /// <summary>
        /// The count never drops below zero; removing more than is owned is reported.
        /// </summary>
        public void Remove(int amount)
        {
            if (amount > count)
                Debug.LogWarningFormat("Tried to remove {0} of {1}, only {2} owned", amount, item.Name, count);

            count = Mathf.Max(0, count - amount);
            Services.SaveFileService.SetDirty();
        }

        /// <summary>
        /// For items owned once, like outfits and town items: owned afterwards, never twice.
        /// </summary>
        public void Obtain()
        {
            if (count == 0)
                Add(1);
        }
    }
}
