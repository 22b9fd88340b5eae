using DG.Tweening;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.FoodShop
{
    /// <summary>
    /// The foods of the shop, found by item. A restriction (set by the tutorials) lets only one
    /// food be bought.
    /// </summary>
    public class FoodItemGUIs : ItemDictionaryGUI<FoodItem, FoodItemGUI>
    {
        private FoodItem foodRestriction;

        /// <summary>
        /// Only the given food can be bought from now on; null lifts the restriction.
        /// </summary>
        public void SetFoodRestriction(FoodItem foodItem)
        {
            foodRestriction = foodItem;
        }

        public bool CanBuy(FoodItem foodItem)
        {
            return foodRestriction == null || foodRestriction == foodItem;
        }

        public Transform GetFoodItemTransform(FoodItem foodItem)
        {
            FoodItemGUI foodItemGUI;
            return Items.TryGetValue(foodItem, out foodItemGUI) ? foodItemGUI.transform : null;
        }

        public void Highlight(FoodItem foodItem)
        {
            Transform foodItemTransform = GetFoodItemTransform(foodItem);
            if (foodItemTransform != null)
            {
                foodItemTransform.DOKill(true);
                foodItemTransform.DOPunchScale(Vector3.one * 0.2f, 0.6f, 4);
            }
        }

        public void UpdateStates()
        {
            foreach (FoodItemGUI foodItemGUI in Items.Values)
            {
                foodItemGUI.UpdateState();
            }
        }

        public void OnFoodItemClicked(FoodItem foodItem)
        {
            if (!CanBuy(foodItem))
            {
                return;
            }

            SingletonBehaviour<FoodShopWindow>.Instance.GetFoodItem(foodItem);
        }
    }
}
