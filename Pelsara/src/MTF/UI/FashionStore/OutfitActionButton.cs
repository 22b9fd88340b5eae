/*
 * Maps one outfit's lock, store, ownership and worn state to a single visible control, and sends
 * each click to the clothing shop, the manual unlock window or the store window. Awake subscribes
 * the four handlers and OnDestroy removes them. Show must run before any click, because the
 * handlers read the outfit it stores.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Unlock;
using UnityEngine;

namespace Pelsara.MTF.UI.FashionStore
{
    /// <summary>
    /// The action under the shown outfit, by its state: a locked outfit sold in the store leads to
    /// the store, another locked one offers to skip its lock for a price; an unlocked one not owned
    /// offers to buy; an owned one offers to wear it; the worn one shows only that. No outfit
    /// (None) is always owned.
    /// </summary>
    public class OutfitActionButton : MonoBehaviour
    {
        [SerializeField]
        private PriceButtonSubPrefab unlockButton = null;
        [SerializeField]
        private GenericButtonSubprefab storeButton = null;
        [SerializeField]
        private PriceButtonSubPrefab buyButton = null;
        [SerializeField]
        private GenericButtonSubprefab wearButton = null;
        [SerializeField]
        private GameObject wearingObject = null;

        private CostumeItem costumeItem;

        /// <summary>
        /// Subscribing to the store and wear sub prefabs also creates their button instances, so
        /// those buttons exist before Show toggles them.
        /// </summary>
        private void Awake()
        {
            unlockButton.OnClickEvent += OnClickUnlock;
            storeButton.OnClickEvent += OnClickStore;
            buyButton.OnClickEvent += OnClickBuy;
            wearButton.OnClickEvent += OnClickWear;
        }

        private void OnDestroy()
        {
            unlockButton.OnClickEvent -= OnClickUnlock;
            storeButton.OnClickEvent -= OnClickStore;
            buyButton.OnClickEvent -= OnClickBuy;
            wearButton.OnClickEvent -= OnClickWear;
        }

        public void Show(CostumeItem costumeItem)
        {
            this.costumeItem = costumeItem;

            // None is never locked, because the check stops before reading its IsLocked. fromStore
            // is read only for a locked outfit.
            bool isLocked = costumeItem != CostumeItem.None && costumeItem.IsLocked;
            bool fromStore = isLocked && costumeItem.CostumeFromItemStore != null;
            // For example, None gives isLocked false and isOwned true without reading IsOwned,
            // while an unlocked outfit whose IsOwned is false shows the buy button.
            bool isOwned = !isLocked && (costumeItem == CostumeItem.None || costumeItem.IsOwned);
            // With no shown pet, nothing counts as worn, so an owned outfit then offers the wear
            // button.
            bool isWorn = isOwned && ClothingShopWindow.Instance.ShownTamagotchi != null && ClothingShopWindow.Instance.ShownTamagotchi.CostumeItem == costumeItem;

            // The flags split locked by fromStore, unlocked by owned and owned by worn, so exactly
            // one of the five objects is active.
            unlockButton.gameObject.SetActive(isLocked && !fromStore);
            storeButton.gameObject.SetActive(fromStore);
            buyButton.gameObject.SetActive(!isLocked && !isOwned);
            wearButton.gameObject.SetActive(isOwned && !isWorn);
            wearingObject.SetActive(isWorn);

            // Only the visible price button is given a price.
            if (isLocked && !fromStore)
            {
                unlockButton.SetPrice(costumeItem.SkipRequirementCost);
            }
            else if (!isLocked && !isOwned)
            {
                buyButton.SetPrice(costumeItem.Price);
            }
        }

        private void OnClickUnlock()
        {
            // Copied to a local so the callback re-shows the outfit that was clicked, even if Show
            // stores another outfit before the callback runs.
            CostumeItem shownCostume = costumeItem;
            ManualItemUnlockWindow.Instance.Show(LocalizationKeys.PreUnlockBuyTitle.Localized, shownCostume.OutfitDisplayName, shownCostume.SkipRequirementCost, shownCostume, shownCostume.GUITexture.Texture, () => Show(shownCostume), ClothingShopWindow.Instance.PurchaseCostume);
        }

        private void OnClickStore()
        {
            WindowID.NavigationWindowIDs.Store.Window.Open();
        }

        private void OnClickBuy()
        {
            // The shop acts on its own selection, since the stored costume is not passed.
            ClothingShopWindow.Instance.PurchaseCostume();
        }

        private void OnClickWear()
        {
            ClothingShopWindow.Instance.UseCostume();
        }
    }
}
