using Pelsara.Localizations;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Unlock;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.UI.TownItemShop
{
    /// <summary>
    /// The action under a shop item, by the item's state: locked shows the unlock level and offers
    /// to skip it for its price; unlocked but not owned offers to buy; owned offers to use it; the
    /// item in use shows only that. Buying and using are done by the shop window above it.
    /// </summary>
    public class LevelUnlockableItemActionButton : MonoBehaviour
    {
        [SerializeField]
        private PriceButtonSubPrefab unlockButton = null;
        [SerializeField]
        private StyledText unlockLevelText = null;
        [SerializeField]
        private PriceButtonSubPrefab buyButton = null;
        [SerializeField]
        private GenericButtonSubprefab useButton = null;
        [SerializeField]
        private GameObject inUseObject = null;

        private LevelUnlockableItem item;
        private LevelUnlockableItemShopWindow shopWindow;

        private LevelUnlockableItemShopWindow ShopWindow
        {
            get { return shopWindow ?? (shopWindow = GetComponentInParent<LevelUnlockableItemShopWindow>()); }
        }

        private void Awake()
        {
            unlockButton.OnClickEvent += OnClickUnlock;
            buyButton.OnClickEvent += OnClickBuy;
            useButton.OnClickEvent += OnClickUse;
        }

        private void OnDestroy()
        {
            unlockButton.OnClickEvent -= OnClickUnlock;
            buyButton.OnClickEvent -= OnClickBuy;
            useButton.OnClickEvent -= OnClickUse;
        }

        public void Show(LevelUnlockableItem item)
        {
            this.item = item;

            bool isLocked = item.IsLocked;
            bool isOwned = !isLocked && item.IsOwned;
            bool isInUse = isOwned && item == ShopWindow.AppliedItem;

            unlockButton.gameObject.SetActive(isLocked);
            unlockLevelText.gameObject.SetActive(isLocked);
            buyButton.gameObject.SetActive(!isLocked && !isOwned);
            useButton.gameObject.SetActive(isOwned && !isInUse);
            inUseObject.SetActive(isInUse);

            if (isLocked)
            {
                unlockButton.SetPrice(item.SkipRequirementCost);
                unlockLevelText.Text = LocalizationKeys.LevelInformationLevel.FormatLocalized(item.UnlocksAtLevel + 1);
            }
            else if (!isOwned)
            {
                buyButton.SetPrice(item.Price);
            }
        }

        private void OnClickUnlock()
        {
            // The unlock popup offers to buy the item straight after, through the shop.
            ManualItemUnlockWindow.Instance.Show(LocalizationKeys.PreUnlockBuyTitle.Localized, item.DisplayName, item.SkipRequirementCost, item, item.GUITexture.Texture, () => Show(item), ShopWindow.OnClickBuy);
        }

        private void OnClickBuy()
        {
            ShopWindow.OnClickBuy();
        }

        private void OnClickUse()
        {
            ShopWindow.OnClickUse();
        }
    }
}
