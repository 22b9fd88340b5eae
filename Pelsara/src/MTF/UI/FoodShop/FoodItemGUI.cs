/*
 * Fills one food row from a FoodItem and keeps it current. Initialize sets the icon and name once;
 * UpdateState refreshes the count, lock marker and buttons, and FoodItemGUIs.UpdateStates calls it
 * again after each shop action. Both buttons forward to the parent FoodItemGUIs, which applies any
 * restriction before asking the shop window for the food. Initialize must run before any click or
 * UpdateState, since both read the stored food.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.FoodShop
{
    /// <summary>
    /// One food in the shop: picture, name, how many the player has, and its price, or the level
    /// it unlocks at, or the video that gives it. A click asks the shop to get one.
    /// </summary>
    public class FoodItemGUI : MonoBehaviour, IItemGUI<FoodItem>
    {
        [SerializeField]
        private RawImage iconRawImage = null;
        [SerializeField]
        private StyledText nameText = null;
        [SerializeField]
        private StyledText ownedCountText = null;
        [SerializeField]
        private PriceButtonSubPrefab priceButton = null;
        [SerializeField]
        private GenericButtonSubprefab watchAdButton = null;
        [SerializeField]
        private GameObject lockedObject = null;
        [SerializeField]
        private StyledText unlockLevelText = null;

        private FoodItem foodItem;

        public FoodItem FoodItem
        {
            get { return foodItem; }
        }

        private void Awake()
        {
            priceButton.OnClickEvent += OnClick;
            watchAdButton.OnClickEvent += OnClick;
        }

        private void OnDestroy()
        {
            priceButton.OnClickEvent -= OnClick;
            watchAdButton.OnClickEvent -= OnClick;
        }

        public void Initialize(FoodItem foodItem)
        {
            this.foodItem = foodItem;
            // The texture is loaded before its Texture is read for the icon.
            foodItem.GUITexture.LoadInstantly();
            iconRawImage.texture = foodItem.GUITexture.Texture;
            nameText.Text = foodItem.DisplayName;
            UpdateState();
        }

        public void UpdateState()
        {
            bool isLocked = foodItem.IsLocked;
            // A locked food never shows the video button, even if it is normally given for a
            // video. Instead it shows the price button with its skip cost.
            bool watchAd = !isLocked && foodItem.ShouldWatchAdToBuy;

            ownedCountText.Text = foodItem.OwnedCount.ToString();
            lockedObject.SetActive(isLocked);
            watchAdButton.gameObject.SetActive(watchAd);
            priceButton.gameObject.SetActive(!watchAd);

            if (isLocked)
            {
                // UnlocksAtLevel is zero based, so a value of 4 is shown as level 5.
                unlockLevelText.Text = LocalizationKeys.LevelInformationLevel.FormatLocalized(foodItem.UnlocksAtLevel + 1);
                priceButton.SetPrice(foodItem.SkipRequirementCost);
            }
            else
            {
                priceButton.SetPrice(foodItem.Price);
            }
        }

        private void OnClick()
        {
            // The parent decides whether this food may be bought, and a refused click does
            // nothing.
            GetComponentInParent<FoodItemGUIs>().OnFoodItemClicked(foodItem);
        }
    }
}
