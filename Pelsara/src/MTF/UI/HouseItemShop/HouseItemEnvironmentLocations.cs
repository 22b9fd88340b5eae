using System;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Windows;
using UnityEngine;

namespace Pelsara.MTF.UI.HouseItemShop
{
    /// <summary>
    /// The furniture slots of the house rooms. Each slot spawns the prefab of the item placed in
    /// it (the slot's first item until the player places one); the shop can show another item
    /// there for a while.
    /// </summary>
    [DependsOn(typeof(PlayerData))]
    public class HouseItemEnvironmentLocations : SingletonBehaviour<HouseItemEnvironmentLocations>
    {
        [Serializable]
        private class HouseItemPrefab
        {
            public HouseItem houseItem = null;
            public GameObject prefab = null;
        }

        [Serializable]
        private class Location
        {
            public RoomWindowID roomWindowID = null;
            public int slot = 0;
            public Transform anchor = null;
            public HouseItemPrefab[] items = new HouseItemPrefab[0];

            [NonSerialized]
            public HouseItem spawnedItem;
            [NonSerialized]
            public GameObject spawnedObject;
        }

        [SerializeField]
        private Location[] locations = new Location[0];

        private void Start()
        {
            this.WaitForDependencies(ShowPlacedItems);
        }

        private void ShowPlacedItems()
        {
            for (int i = 0; i < locations.Length; i++)
            {
                Spawn(locations[i], GetPlacedItem(locations[i]));
            }
        }

        public GameObject GetSpawnedItemAtLocation(RoomWindowID roomWindowID, int slot)
        {
            Location location = FindLocation(roomWindowID, slot);
            if (location.spawnedObject == null)
            {
                Spawn(location, GetPlacedItem(location));
            }

            return location.spawnedObject;
        }

        /// <summary>
        /// Shows the item in its slot, placed or not.
        /// </summary>
        public void ShowHouseItem(HouseItem houseItem)
        {
            Spawn(FindLocation(houseItem.RoomWindowID, houseItem.Slot), houseItem);
        }

        /// <summary>
        /// Puts the placed item back in the slot of the given item.
        /// </summary>
        public void ShowPlacedItem(HouseItem houseItem)
        {
            Location location = FindLocation(houseItem.RoomWindowID, houseItem.Slot);
            Spawn(location, GetPlacedItem(location));
        }

        /// <summary>
        /// The item placed in the slot, or the slot's first item while none is placed.
        /// </summary>
        public HouseItem GetPlacedItem(RoomWindowID roomWindowID, int slot)
        {
            return GetPlacedItem(FindLocation(roomWindowID, slot));
        }

        private static HouseItem GetPlacedItem(Location location)
        {
            for (int i = 0; i < location.items.Length; i++)
            {
                if (PlayerData.HouseItemPlacement.HasPlacedItem(location.items[i].houseItem))
                {
                    return location.items[i].houseItem;
                }
            }

            return location.items[0].houseItem;
        }

        private static void Spawn(Location location, HouseItem houseItem)
        {
            if (location.spawnedItem == houseItem && location.spawnedObject != null)
            {
                return;
            }

            if (location.spawnedObject != null)
            {
                Destroy(location.spawnedObject);
            }

            HouseItemPrefab houseItemPrefab = Array.Find(location.items, item => item.houseItem == houseItem);
            location.spawnedItem = houseItem;
            location.spawnedObject = Instantiate(houseItemPrefab.prefab, location.anchor);
            location.spawnedObject.transform.ResetLocal();
        }

        private Location FindLocation(RoomWindowID roomWindowID, int slot)
        {
            Location location = Array.Find(locations, candidate => candidate.roomWindowID == roomWindowID && candidate.slot == slot);
            if (location == null)
            {
                throw new ArgumentException(string.Format("No house item location for slot {0} of {1}", slot, roomWindowID));
            }

            return location;
        }
    }
}
