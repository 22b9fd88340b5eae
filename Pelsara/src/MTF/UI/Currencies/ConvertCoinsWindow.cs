/*
 * Offers to cover a shortfall in a price's currency with diamonds. Show works out how much of the
 * price the player lacks, converts that amount to a diamond price, displays it and opens the
 * window. A click pays the diamonds, adds the missing amount to the price's currency, logs the
 * conversion and runs the caller's callback, or opens the not-enough-diamonds window if the
 * diamond price cannot be paid; the window closes in both cases.
 */
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Generic;
using System;
using UnityEngine;

namespace Pelsara.MTF.UI.Currencies
{
    public class ConvertCoinsWindow : SingletonWindow<ConvertCoinsWindow>
    {
        [SerializeField]
        private PriceButtonSubPrefab priceButton = null;

        [SerializeField]
        private IconGenericButtonSubPrefab cancelButtonSubPrefab = null;

        [SerializeField]
        private StyledText messageText = null;

        private Price targetPrice = null;
        private Price targetConvertedPrice = null;
        /// <summary>
        /// Amount of the price's currency the player is missing, set in Show.
        /// </summary>
        private int subtractedRequiredAmount = 0;

        private Action unlockSuccessCallback = null;

        protected override void Awake()
        {
            base.Awake();

            priceButton.OnClickEvent += OnPriceButtonClick;
            cancelButtonSubPrefab.OnClickEvent += Hide;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            priceButton.OnClickEvent -= OnPriceButtonClick;
            cancelButtonSubPrefab.OnClickEvent -= Hide;
        }

        private void Hide()
        {
            Window.Close();
        }

        private void OnPriceButtonClick()
        {
            if (targetConvertedPrice.CanBePaid)
            {
                PlayerData.Instance.Currencies.Pay(targetConvertedPrice);
                // Adds exactly the missing amount, so the player's balance then reaches the full
                // price.
                PlayerData.Instance.Currencies[targetPrice.CurrencyID].Add(subtractedRequiredAmount);

                VirtualTransactionEvents.ConvertCoinsToDiamonds(subtractedRequiredAmount, targetConvertedPrice.Amount);

                // The callback runs only when the diamond payment succeeded.
                unlockSuccessCallback?.Invoke();
            }
            else
            {
                WindowID.NotEnoughDiamonds.Window.Open();
            }
            Window.Close();
        }

        public void Show(Price price, Action successCallback = null)
        {
            // Price 500 with 320 held gives 180 missing, which Price.ToDiamonds then converts to
            // the diamond price.
            subtractedRequiredAmount = price.Amount - price.CurrencyID.PlayerAmount.Value;
            targetConvertedPrice = Price.ToDiamonds(subtractedRequiredAmount);

            priceButton.SetPrice(targetConvertedPrice);
            targetPrice = price;
            unlockSuccessCallback = successCallback;

            messageText.Text = Localizations.LocalizationKeys.ConvertCoinsMessage.FormatLocalized(subtractedRequiredAmount);

            Window.Open();
        }
    }
}
