using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.MTF.Items.Town;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The town item placed at each town location, saved with the player data.
    /// </summary>
    [Serializable]
    public class TownItemPlacement
    {
        [SerializeField] private List<TownItem> placedTownItems = new List<TownItem>();

        public bool HasPlacedItem(TownItem townItem)
        {
            return placedTownItems.Contains(townItem);
        }

        /// <summary>
        /// Places the item at its location, in place of the item there before.
        /// </summary>
        public void SetTownItem(TownItem townItem)
        {
            TownItem previousTownItem = placedTownItems.Find(placed => placed.TownLocationID == townItem.TownLocationID);
            if (previousTownItem == townItem)
                return;

            if (previousTownItem != null)
                placedTownItems.Remove(previousTownItem);

            placedTownItems.Add(townItem);
            Services.SaveFileService.SetDirty();
            Events.Game.Player.OnTownItemChanged.Dispatch(previousTownItem, townItem);
        }
    }
}
