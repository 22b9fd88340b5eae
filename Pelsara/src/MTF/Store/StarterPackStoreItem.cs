/*
 * Describes the non-consumable starter pack, which grants configured food items, coins and
 * diamonds, and also records the coin doubler product as purchased. Its static helpers decide
 * whether the pack may be shown and how long it stays available. That decision rests on the
 * developer override, on ownership of either product, on whether the player's timer has started,
 * and on the days elapsed since the first showing compared with the sheet's MaxDaysShown.
 * OnValidate replaces a null food array with an empty one, so FoodCount and ObtainFood can iterate
 * it.
 */
using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Store;
using Pelsara.MTF.Tools;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Pelsara.MTF.Store
{
    public class StarterPackStoreItem : StoreItem
    {
        /// <summary>
        /// Pairs one food item with the number of units the pack grants.
        /// </summary>
        [System.Serializable]
        private class FoodEntry
        {
            [SerializeField]
            public FoodItem foodItem;
            [SerializeField]
            public int count;
        }


        [SerializeField]
        private Sprite icon;
        [SerializeField]
        private int coinAmount;
        [SerializeField]
        private int diamondAmount;
        [SerializeField]
        private FoodEntry[] foodEntries;

        private ILoadableTexture guiTexture;

        //=== constructors ===================================================
        public StarterPackStoreItem()
		{
		}

        //=== properties =====================================================
        public int CoinAmount
        {
            get { return coinAmount; }
        }

        public int DiamondAmount
        {
            get { return diamondAmount; }
        }

        public int FoodCount
        {
            get
            {
                // Sums the counts across entries. For example, entries of 3 and 2 give 5, and an
                // empty array gives 0.
                int foodCount = 0;

                for (int i = 0; i < foodEntries.Length; i++)
                {
                    FoodEntry foodEntry = foodEntries[i];
                    foodCount += foodEntry.count;
                }

                return foodCount;
            }
        }

        //=== StoreItem ======================================================
        public override ILoadableTexture GUITexture
        {
            get
            {
                if (guiTexture == null)
                {
                    guiTexture = new PreloadedTexture(icon);
                }

                return guiTexture;
            }
        }

        public override ProductType ProductType
        {
            get { return ProductType.NonConsumable; }
        }

        public override string Description
        {
            get { return LocalizationKeys.StoreStarterPack.Localized; }
        }

        public override string ErrorDescription
        {
            get { return Description; }
        }

        protected override void Obtain()
        {
            // Food is granted first, then both currencies, then the coin doubler flag, and finally
            // analytics with the total food count.
            ObtainFood();

            Services.PlayerData.Currencies[CurrencyID.Coins].Add(coinAmount);
            Services.PlayerData.Currencies[CurrencyID.Diamonds].Add(diamondAmount);
            // Records the coin doubler's product ID as purchased in player data, alongside the
            // pack's own contents.
            Singleton<PlayerData>.Instance.SetProductPurchased(CoinDoubler.ProductID);

            VirtualTransactionEvents.SendStarterPack(coinAmount, diamondAmount, FoodCount);
        }

        public void ObtainFood()
        {
            for (int i = 0; i < foodEntries.Length; i++)
            {
                FoodEntry foodEntry = foodEntries[i];
                // Each entry adds its count to that food item's inventory; entries for the same
                // food accumulate.
                foodEntry.foodItem.ItemInInventory.Add(foodEntry.count);
            }
        }

        public override void OnValidate()
        {
            base.OnValidate();

            if (foodEntries == null)
            {
                // A missing array is replaced with an empty one so the loops above see zero
                // entries instead of null.
                foodEntries = new FoodEntry[0];
            }
        }

        public static TimeSpan GetStarterPackAvailableTime()
        {
            if (!CanShowStarterPackStoreItem())
            {
                // Zero is returned whenever the pack cannot be shown, including when it is owned
                // or its timer has not started.
                return TimeSpan.Zero;
            }

            TimeSpan timeDifferenceSinceFirstOpen = DateTime.UtcNow - Singleton<Player.PlayerData>.Instance.StarterPackFirstShowDateTime;
            // For example, with MaxDaysShown 3 and a first showing 1 day 6 hours ago, 1 day 18
            // hours remain. Because CanShowStarterPackStoreItem compares whole days, this value
            // can be negative by less than a day while the pack is still shown.
            TimeSpan starterPackAvailableTime = TimeSpan.FromDays(GeneralSheet.StarterPack.MaxDaysShown) - timeDifferenceSinceFirstOpen;
            return starterPackAvailableTime;
        }

        public static bool CanShowStarterPackStoreItem()
        {
            // The development override skips every other check, including ownership.
            if (DevelopmentSettings.ForceShowStarterPack)
            {
                return true;
            }

            // Owning either the coin doubler or the starter pack hides the offer.
            if (StoreItem.CoinDoubler.IsOwned || StoreItem.StarterPack.IsOwned)
            {
                return false;
            }

            // The offer stays hidden until the player's starter pack timer has been started.
            if (!Singleton<Player.PlayerData>.Instance.IsStarterPackTimerStarted)
            {
                return false;
            }

            // TimeSpan.Days counts whole elapsed days only. With MaxDaysShown 3, the offer is
            // hidden once 4 full days have passed since the first showing.
            if ((DateTime.UtcNow - Singleton<Player.PlayerData>.Instance.StarterPackFirstShowDateTime).Days > GeneralSheet.StarterPack.MaxDaysShown)
            {
                return false;
            }

            return true;
        }
    }
}
