using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Unlock;
using UnityEngine;

namespace Pelsara.MTF.UI.FoodShop
{
    /// <summary>
    /// The food shop: every food that is not disabled, bought with currency or, for some, for a
    /// watched video. A locked food can be unlocked early for its skip price and bought right
    /// after. Opening it on a food highlights that food.
    /// </summary>
    public class FoodShopWindow : SingletonWindow<FoodShopWindow>, IOnWindowShow, IOnWindowHide
    {
        [SerializeField]
        private FoodItemGUIs foodItemGUIs = null;
        [SerializeField]
        private RewardedVideoPlacementID watchAdPlacementID = null;

        private FoodItem selectedFoodItem;

        public void OpenWindowWithSelectedFoodItem(FoodItem foodItem)
        {
            selectedFoodItem = foodItem;
            Window.Open();
        }

        void IOnWindowShow.OnWindowShow()
        {
            var foodItems = new List<FoodItem>();
            for (int i = 0; i < FoodItem.Values.Count; i++)
            {
                if (!FoodItem.Values[i].IsDisabled)
                {
                    foodItems.Add(FoodItem.Values[i]);
                }
            }

            foodItemGUIs.Populate(foodItems);

            if (selectedFoodItem != null)
            {
                foodItemGUIs.Highlight(selectedFoodItem);
                selectedFoodItem = null;
            }
        }

        void IOnWindowHide.OnWindowHide()
        {
            foodItemGUIs.SetFoodRestriction(null);
        }

        /// <summary>
        /// Unlocks, watches a video for, or buys one of the food, as the food asks.
        /// </summary>
        public void GetFoodItem(FoodItem foodItem)
        {
            if (foodItem.IsLocked)
            {
                ManualItemUnlockWindow.Instance.Show(LocalizationKeys.PreUnlockBuyTitle.Localized, foodItem.DisplayName, foodItem.SkipRequirementCost, foodItem, foodItem.GUITexture.Texture, foodItemGUIs.UpdateStates, () => GetFoodItem(foodItem));
                return;
            }

            if (foodItem.ShouldWatchAdToBuy)
            {
                Services.AdsService.RewardedVideos.ShowAd(watchAdPlacementID, result =>
                {
                    if (result == ShowAdResult.Rewarded)
                    {
                        foodItem.ItemInInventory.Add(1);
                        Events.Game.Inventory.OnBuyItem.Dispatch(foodItem);
                    }

                    foodItemGUIs.UpdateStates();
                });
                return;
            }

            foodItem.Buy(success => foodItemGUIs.UpdateStates());
        }
    }
}
