/*
 * Shows a currency icon and an amount. SetPrice sets the text at once, while UpdateAmount animates
 * the number from the last shown value to the new one and adds a scale pop. Subclasses replace the
 * conversion delegates to change how amounts are formatted.
 */
using DG.Tweening;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.UI.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Currencies
{
    public class CurrencyGUI : MonoBehaviour
    {
        [SerializeField]
        protected Image currencyImage = null;

        [SerializeField]
        protected GameObject currencyImageParent = null;

        [SerializeField]
        protected StyledText amountText = null;

        [SerializeField]
        private bool useButtonIcon = false;

        private int currentValue = 0;
        /// <summary>
        /// Shared defaults: plain ToString formatting, and parsing that yields 0 for any text that
        /// is not an integer.
        /// </summary>
        private static readonly IntToString defaultCurrencyToStringMethod = SimpleIntToString;
        private static readonly Func<string, int> defaultStringToCurrencyMethod = (string s) =>
        {
            int value;
            if (!int.TryParse(s, out value))
            {
                value = 0;
            }
            return value;
        };

        protected IntToString currencyToStringMethod = defaultCurrencyToStringMethod;
        protected Func<string, int> stringToCurrencyMethod = defaultStringToCurrencyMethod;

        public virtual void SetPrice(Price price)
        {
            SetPrice(price.CurrencyID, price.Amount);
        }

        public void SetPrice(CurrencyID currency, int amount)
        {

            if (currencyImage != null && currencyImageParent != null)
            {
                // The icon is hidden for a zero amount, and is only touched when both image
                // references are set.
                currencyImageParent.SetActive(amount != 0);

                if (useButtonIcon)
                {
                    currencyImage.sprite = currency.ButtonIcon;
                }
                else
                {
                    // Otherwise the currency's icon texture is cast to a Sprite.
                    currencyImage.sprite = (Sprite)currency.Icon.Texture;
                }
            }

            // Recorded as the starting value for the next tween.
            currentValue = amount;
            amountText.Text = currencyToStringMethod(amount);
        }

        protected void UpdateAmount(int amount)
        {
            // The tween starts from the old currentValue, so the field is updated only afterwards.
            TweenToValue(amount);

            currentValue = amount;
        }

        private void TweenToValue(int newValue)
        {
            // DOKill(true) completes any running tween on the text first, so two quick updates do
            // not overlap.
            amountText.DOKill(true);

            const float NUMBER_TWEEN_DURATION = 1.0f;

            amountText.DONumber(currentValue, newValue, NUMBER_TWEEN_DURATION, currencyToStringMethod);
            // The text pops to 1.2 scale and shrinks back to 1 over one second.
            amountText.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            amountText.transform.DOScale(1.0f, 1.0f);
        }

        private static string SimpleIntToString(int i)
        {
            return i.ToString();
        }
    }
}
