/*
 * A CurrencyGUI that follows the player's amount of one currency. Awake installs its formatting,
 * subscribes to that currency's PlayerAmount change event and shows the current value; later
 * changes animate through UpdateAmount. It unsubscribes both on despawn and on destroy. Values
 * above 999,999 may be shortened to millions with an "m" suffix.
 */
using DG.Tweening;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Tools.Observables;
using Pelsara.Pooling;
using System;
using System.Globalization;
using UnityEngine;

namespace Pelsara.MTF.UI.Currencies
{
    public sealed class PlayerCurrencyGUI : CurrencyGUI, IOnDespawn
    {
        [SerializeField]
        private CurrencyID targetCurrencyID = null;

        /// <summary>
        /// The currency actually subscribed to, set from targetCurrencyID in Initialize.
        /// </summary>
        private CurrencyID currencyID = null;

        private const int MAX_ALLOWED_DIGITS_COUNT = 6;
        private static int? maxAllowedValueBeforeShortened = null;
        private static int MaxAllowedValueBeforeShortened
        {
            get
            {
                if (!maxAllowedValueBeforeShortened.HasValue)
                {
                    // 10^6 - 1 = 999,999, computed once and cached in the static field.
                    maxAllowedValueBeforeShortened = (int)Mathf.Pow(10, MAX_ALLOWED_DIGITS_COUNT) - 1;
                }
                return maxAllowedValueBeforeShortened.Value;
            }
        }

        private void Awake()
        {
            currencyToStringMethod = PlayerCurrencyToString;

            Initialize(targetCurrencyID);
        }
        
        private void Initialize(CurrencyID targetItem)
        {
            currencyToStringMethod = PlayerCurrencyToString;
            stringToCurrencyMethod = StringToPlayerCurrency;

            this.currencyID = targetItem;

            RegisterListeners();

            SetPrice(targetItem, targetItem.PlayerAmount.Value);
        }

        private void RegisterListeners()
        {
            // Removing before adding leaves exactly one subscription even if this runs more than
            // once.
            currencyID.PlayerAmount.OnValueChangeEvent -= OnValueChangeEvent;
            currencyID.PlayerAmount.OnValueChangeEvent += OnValueChangeEvent;
        }

        private void OnValueChangeEvent(int previousValue, int newValue, int change)
        {
            UpdateAmount(newValue);
        }

        /// <summary>
        /// Pooled objects unsubscribe on despawn, every instance on destroy.
        /// </summary>
        public void OnDespawn()
        {
            currencyID.PlayerAmount.OnValueChangeEvent -= OnValueChangeEvent;
        }

        private void OnDestroy()
        {
            currencyID.PlayerAmount.OnValueChangeEvent -= OnValueChangeEvent;
        }

        private static string ToStringWithSingleDigitAfterComma(float f)
        {
            return f.ToString("F1", CultureInfo.CurrentCulture);
        }

        private static string ToStringWithLocalizedSeperator(float f)
        {
            return f.ToString("N0", CultureInfo.CurrentCulture);
        }
        
        private static string PlayerCurrencyToString(int value)
        {
            // Traces: 999,999 prints in full with the culture's separator; 1,000,000 is over the
            // limit but not over MILLION, so it also prints in full; 2,500,000 gives "2.5m"
            // (culture decimal mark); 1,234,567 gives "1.2m"; 150,000,000 and above are floored,
            // giving "150m".
            if (value > MaxAllowedValueBeforeShortened)
            {
                const int MILLION = 1000000;
                if (value > MILLION)
                {
                    float valueInMillion = value / (float)MILLION;

                    const int _100_MILLION = 100000000;
                    if (value < _100_MILLION)
                    {
                        return ToStringWithSingleDigitAfterComma(valueInMillion) + "m";
                    }
                    else
                    {
                        return Mathf.FloorToInt(valueInMillion) + "m";
                    }
                }
            }
            return ToStringWithLocalizedSeperator(value);
        }

        /// <summary>
        /// Reverses the "m" form: "2.5m" becomes 2.5 × 1,000,000 = 2,500,000; if a parse fails, the
        /// result stays 0.
        /// </summary>
        private static int StringToPlayerCurrency(string s)
        {
            int value = 0;
            if (s.EndsWith("m"))
            {
                string number = s.Substring(0, s.Length - 1);
                float floatValue;
                float.TryParse(number, out floatValue);

                value = Mathf.FloorToInt(floatValue * 1000 * 1000);
            }
            else
            {
                int.TryParse(s, out value);
            }

            return value;
        }
    }
}
