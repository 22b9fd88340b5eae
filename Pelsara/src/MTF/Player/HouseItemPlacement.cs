using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.MTF.Items.House;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The house item placed in each slot of each room, saved with the player data.
    /// </summary>
    [Serializable]
    public class HouseItemPlacement
    {
        [SerializeField] private List<HouseItem> placedHouseItems = new List<HouseItem>();

        public bool HasPlacedItem(HouseItem houseItem)
        {
            return placedHouseItems.Contains(houseItem);
        }

        /// <summary>
        /// Places the item in its room slot, in place of the item there before. The change event
        /// tells whether the slot was filled for the first time.
        /// </summary>
        public void SetHouseItem(HouseItem houseItem)
        {
            HouseItem previousHouseItem = placedHouseItems.Find(placed => placed.RoomWindowID == houseItem.RoomWindowID && placed.Slot == houseItem.Slot);
            if (previousHouseItem == houseItem)
                return;

            if (previousHouseItem != null)
                placedHouseItems.Remove(previousHouseItem);

            placedHouseItems.Add(houseItem);
            Services.SaveFileService.SetDirty();
            Events.Game.Player.OnHouseItemChanged.Dispatch(previousHouseItem == null);
        }
    }
}
