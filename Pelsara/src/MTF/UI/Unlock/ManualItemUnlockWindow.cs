/*
 * A single popup unlocks an item with currency and can then reopen itself as a follow-up offering
 * to buy the item. A first confirm pays the unlock price, records the unlock and analytics, and
 * queues the follow-up to appear once the popup has closed. A confirm in follow-up mode instead
 * runs the caller's buy callback after the window is hidden. Both the price button and the
 * watch-ad button route to the same confirm handler, and the stored isFollowUp flag decides which
 * path runs.
 */
using System;
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.General;
using Pelsara.MTF.Items;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.Localizations;
using Pelsara.Framework.UserInterface;

namespace Pelsara.MTF.UI.Unlock
{
    public class ManualItemUnlockWindow : SingletonWindow<ManualItemUnlockWindow>, IOnWindowBackPressed
    {
        [SerializeField]
        private StyledText titleText;
        [SerializeField]
        private StyledText messageText;
        [SerializeField]
        private StyledText waitText;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private PriceButtonSubPrefab priceButton;
        [SerializeField]
        private IconGenericButtonSubPrefab watchAdButton;
        [SerializeField]
        private IconGenericButtonSubPrefab cancelButtonSubPrefab;
        [SerializeField]
        private RectTransform popupTransform;
        [SerializeField]
        private float unlockHeight;
        [SerializeField]
        private float buyHeight;

        private Item item;
        private Price price;
        /// <summary>
        /// Invoked right after a successful unlock; the follow-up popup is shown with this set to
        /// null.
        /// </summary>
        private Action unlockSuccessCallback;
        private Action tryToBuyCallback;
        /// <summary>
        /// Chooses between the unlock and buy paths on confirm, and also selects the popup height
        /// and the wait text.
        /// </summary>
        private bool isFollowUp;

        protected override void Awake()
        {
            base.Awake();
            priceButton.OnClickEvent += OnClickConfirm;
            watchAdButton.OnClickEvent += OnClickConfirm;
            cancelButtonSubPrefab.OnClickEvent += OnClickCancel;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            priceButton.OnClickEvent -= OnClickConfirm;
            watchAdButton.OnClickEvent -= OnClickConfirm;
            cancelButtonSubPrefab.OnClickEvent -= OnClickCancel;
        }

        private void OnClickCancel()
        {
            Hide();
        }

        private void OnClickConfirm()
        {
            if (isFollowUp)
            {
                TryToBuy();
            }
            else
            {
                TryToUnlock();
            }
        }

        private void TryToBuy()
        {
            // The routine is started before Hide, so it waits for this close and then runs the
            // callback on a closed popup.
            if (tryToBuyCallback != null)
            {
                Routine.Start(WaitForHiddenRoutine(tryToBuyCallback));
            }
        
            Hide();
        }

        private void TryToUnlock()
        {
            if (price.CanBePaid)
            {
                // if player data pays
                if (PlayerData.Instance.Currencies.Pay(price))
                {
                    UnlockItem();

                    // Reopening is deferred until the current popup is fully hidden, because both
                    // use the same singleton window.
                    Routine.Start(WaitForHiddenRoutine(() =>
                    {
                        Show(
                            LocalizationKeys.PreUnlockBuyTitle.Localized,
                            LocalizationKeys.PreUnlockMessage.FormatLocalized(item.DisplayName),
                            item.BasePrice,
                            item,
                            item.GUITexture.Texture,
                            null,
                            tryToBuyCallback,
                            true
                        );
                    }));
                }
            }
            else
            {
                // An unaffordable price sends the player to the not-enough-diamonds window, and
                // this popup still closes.
                WindowID.NotEnoughDiamonds.Window.Open();
            }

            Hide();
        }

        private IEnumerator WaitForHiddenRoutine(Action onHiddenCallback)
        {
            yield return Window.WaitForHidden();
            onHiddenCallback();
        }

        private void UnlockItem()
        {
            PlayerData.Instance.PurchaseUnlock(item);

            // Analytics use one transaction type per item kind; an item of any other kind is
            // unlocked without an analytics event.
            if (item is CostumeItem)
            {
                VirtualTransactionEvents.SendAddItem(VirtualTransactionEvent.VirtualTransactionType.unlock_outfit, item, 1, price);
            }
            else if (item is FoodItem)
            {
                VirtualTransactionEvents.SendAddItem(VirtualTransactionEvent.VirtualTransactionType.unlock_food, item, 1, price);
            }
            else if (item is TownItem)
            {
                VirtualTransactionEvents.SendAddItem(VirtualTransactionEvent.VirtualTransactionType.unlock_townitem, item, 1, price);
            }
            else if (item is HouseItem)
            {
                VirtualTransactionEvents.SendAddItem(VirtualTransactionEvent.VirtualTransactionType.unlock_houseitem, item, 1, price);
            }

            if (unlockSuccessCallback != null)
            {
                unlockSuccessCallback();
            }
        }

        private void Show(string targetTitle, string targetMessage)
        {
            titleText.Text = targetTitle;
            messageText.Text = targetMessage;
            Window.Open();
        }

        private void Hide()
        {
            Window.Close();
        }

        /// <summary>
        /// Stores the call's context for the confirm handlers, then lays out and opens the popup.
        /// When no sprite is given, the icon is hidden.
        /// </summary>
        public void Show(string targetTitle, string targetMessage, Price price, Item item, Sprite targetSprite, Action unlockSuccessCallback, Action tryToBuyCallback, bool isFollowUp = false)
        {
            this.item = item;
            this.unlockSuccessCallback = unlockSuccessCallback;
            this.tryToBuyCallback = tryToBuyCallback;
            this.isFollowUp = isFollowUp;
            this.price = price;

            bool hasSprite = targetSprite != null;

            if (hasSprite)
            {
                icon.sprite = targetSprite;
            }

            icon.gameObject.SetActive(hasSprite);

            waitText.gameObject.SetActive(!isFollowUp);

            FoodItem foodItem = item as FoodItem;
            // In follow-up mode a food item can require watching an ad, and the price button then
            // shows the food item's own price.
            if (isFollowUp && foodItem != null)
            {
                UpdateWatchAdState(foodItem.ShouldWatchAdToBuy);
                price = foodItem.Price;
            }
            else
            {
                UpdateWatchAdState(false);
            }

            // The popup is resized to buyHeight for the follow-up and to unlockHeight for the
            // unlock.
            popupTransform.sizeDelta = new Vector2(popupTransform.sizeDelta.x, isFollowUp ? buyHeight : unlockHeight);

            priceButton.SetPrice(price);


            Show(targetTitle, targetMessage);
        }

        /// <summary>
        /// Only one of the two confirm buttons is visible at a time.
        /// </summary>
        private void UpdateWatchAdState(bool shouldWatchAd)
        {
            watchAdButton.gameObject.SetActive(shouldWatchAd);
            priceButton.gameObject.SetActive(!shouldWatchAd);
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            Window.Close();
        }
    }
}
