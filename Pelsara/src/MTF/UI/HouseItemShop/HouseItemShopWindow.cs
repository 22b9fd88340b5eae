/*
 * Lets the player cycle through the furniture of one room slot, preview each piece in the room,
 * buy it and place it. SelectHouseItem may queue a starting item. OnWindowShow takes that item, or
 * else an item of the first open room window, then builds slotItems for the item's slot and shows
 * it. Each browse, buy or use step ends in UpdateVisual, which spawns the shown item through
 * HouseItemEnvironmentLocations and chooses which of the buy button, the use button and the in-use
 * marker to show. OnWindowHide asks HouseItemEnvironmentLocations to restore the slot's placed
 * item.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Windows;
using UnityEngine;

namespace Pelsara.MTF.UI.HouseItemShop
{
    /// <summary>
    /// Shop for the furniture of one room slot: the player browses the slot's items, seen in the
    /// room at once, buys one and places it. Leaving puts the placed item back.
    /// </summary>
    public class HouseItemShopWindow : SingletonWindow<HouseItemShopWindow>, IOnWindowShow, IOnWindowHide
    {
        /// <summary>
        /// A private backing field, so the event can be raised from inside this window, through
        /// Use, and nowhere else.
        /// </summary>
        private static event Action<HouseItem> onHouseItemUsedEvent;

        /// <summary>
        /// Raised when an item is placed in its slot.
        /// </summary>
        public static event Action<HouseItem> OnHouseItemUsedEvent
        {
            add { onHouseItemUsedEvent += value; }
            remove { onHouseItemUsedEvent -= value; }
        }

        [SerializeField]
        private StyledText houseItemNameText = null;
        [SerializeField]
        private GenericButtonSubprefab previousButton = null;
        [SerializeField]
        private GenericButtonSubprefab nextButton = null;
        [SerializeField]
        private PriceButtonSubPrefab buyButton = null;
        [SerializeField]
        private GenericButtonSubprefab useButton = null;
        [SerializeField]
        private GameObject inUseObject = null;

        /// <summary>
        /// Read and cleared by OnWindowShow, so a selection applies to the next opening only.
        /// </summary>
        private HouseItem selectedHouseItem;
        /// <summary>
        /// The item currently previewed in the room. Next and previous move it through slotItems.
        /// </summary>
        private HouseItem shownHouseItem;
        private readonly List<HouseItem> slotItems = new List<HouseItem>();

        public HouseItem ShownHouseItem
        {
            get { return shownHouseItem; }
        }

        protected override void OnWindowInitialized()
        {
            previousButton.OnClickEvent += OnClickPrevious;
            nextButton.OnClickEvent += OnClickNext;
            buyButton.OnClickEvent += OnClickBuy;
            useButton.OnClickEvent += OnClickUse;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            previousButton.OnClickEvent -= OnClickPrevious;
            nextButton.OnClickEvent -= OnClickNext;
            buyButton.OnClickEvent -= OnClickBuy;
            useButton.OnClickEvent -= OnClickUse;
        }

        /// <summary>
        /// The item the shop shows when it opens next.
        /// </summary>
        public void SelectHouseItem(HouseItem houseItem)
        {
            selectedHouseItem = houseItem;
        }

        void IOnWindowShow.OnWindowShow()
        {
            HouseItem houseItem = selectedHouseItem ?? FindItemOfOpenRoom();
            selectedHouseItem = null;

            // The slot's items in enum order; disabled ones are left out unless placed.
            slotItems.Clear();
            foreach (HouseItem candidate in Enum<HouseItem>.Values)
            {
                // For example, if a slot holds A, B and C and B is disabled and not placed,
                // slotItems is A, C. If B has been placed, slotItems is A, B, C.
                if (candidate.RoomWindowID == houseItem.RoomWindowID && candidate.Slot == houseItem.Slot && (!candidate.IsDisabled || PlayerData.HouseItemPlacement.HasPlacedItem(candidate)))
                {
                    slotItems.Add(candidate);
                }
            }

            shownHouseItem = houseItem;
            UpdateVisual();
        }

        void IOnWindowHide.OnWindowHide()
        {
            SingletonBehaviour<HouseItemEnvironmentLocations>.Instance.ShowPlacedItem(shownHouseItem);
        }

        private static HouseItem FindItemOfOpenRoom()
        {
            RoomWindowID roomWindowID = null;
            IList<Window> openWindows = Services.WindowService.OpenWindows;
            // Stops at the first open window whose ID is a RoomWindowID; for any other window the
            // as cast gives null, so the loop goes on.
            for (int i = 0; i < openWindows.Count && roomWindowID == null; i++)
            {
                roomWindowID = openWindows[i].ID as RoomWindowID;
            }

            foreach (HouseItem houseItem in Enum<HouseItem>.Values)
            {
                // If no room window is open, roomWindowID is null and the first HouseItem in enum
                // order is taken, whatever its room.
                if (roomWindowID == null || houseItem.RoomWindowID == roomWindowID)
                {
                    return houseItem;
                }
            }

            // Reached only when no HouseItem belongs to the room that was found.
            return null;
        }

        private void OnClickNext()
        {
            shownHouseItem = slotItems.NextOrFirst(shownHouseItem);
            UpdateVisual();
        }

        private void OnClickPrevious()
        {
            shownHouseItem = slotItems.PreviousOrLast(shownHouseItem);
            UpdateVisual();
        }

        private void OnClickBuy()
        {
            // Captured so that the callback places the item that was bought, even if
            // shownHouseItem changes before Buy reports back.
            HouseItem houseItem = shownHouseItem;
            houseItem.Buy(success =>
            {
                // A failed purchase dispatches nothing and leaves the window as it is shown.
                if (!success)
                {
                    return;
                }

                Events.Game.Player.OnHouseItemBought.Dispatch(houseItem);
                Use(houseItem);
            });
        }

        private void OnClickUse()
        {
            Use(shownHouseItem);
        }

        private void Use(HouseItem houseItem)
        {
            // The placement is saved before the event and the redraw, so both see the new item as
            // placed.
            PlayerData.HouseItemPlacement.SetHouseItem(houseItem);
            onHouseItemUsedEvent.Dispatch(houseItem);
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            houseItemNameText.Text = shownHouseItem.DisplayName;

            HouseItemEnvironmentLocations locations = SingletonBehaviour<HouseItemEnvironmentLocations>.Instance;
            // Goes through GetPlacedItem, which falls back to the slot's first item while nothing
            // is placed. That first item therefore counts as placed, and so as owned, until the
            // player places another.
            bool isPlaced = locations.GetPlacedItem(shownHouseItem.RoomWindowID, shownHouseItem.Slot) == shownHouseItem;
            // A placed item counts as owned even when IsOwned is false.
            bool isOwned = isPlaced || shownHouseItem.IsOwned;
            locations.ShowHouseItem(shownHouseItem);
            // Exactly one of the three shows: not owned shows buy, owned but not placed shows use,
            // and owned and placed shows the in-use marker.
            buyButton.gameObject.SetActive(!isOwned);
            useButton.gameObject.SetActive(isOwned && !isPlaced);
            inUseObject.SetActive(isOwned && isPlaced);

            if (!isOwned)
            {
                buyButton.SetPrice(shownHouseItem.Price);
            }

            // A slot with a single item has nothing to browse to, so both arrows are hidden.
            bool canBrowse = slotItems.Count > 1;
            previousButton.gameObject.SetActive(canBrowse);
            nextButton.gameObject.SetActive(canBrowse);
        }
    }
}
