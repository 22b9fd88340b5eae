/*
 * Describes a consumable store item that grants a configured amount of one currency. Its
 * description is localized and formatted with that amount, and it can optionally show a localized
 * discount banner label. Obtain adds the amount to the player's balance for that currency and
 * reports the gain as an in-app-purchase virtual transaction. OnValidate checks the discount key
 * only when the banner is enabled.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Store;
using Pelsara.MTF.Tools;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Serialization;

namespace Pelsara.MTF.Store
{
    public class CurrencyStoreItem : StoreItem
    {
        [SerializeField]
        private int amount;
        [SerializeField]
        private CurrencyID currencyID;
        [SerializeField]
        private Sprite storeImage;
        /// <summary>
        /// FormerlySerializedAs keeps values that were saved under the old field name when assets
        /// are loaded.
        /// </summary>
        [SerializeField, FormerlySerializedAs("imageScaleModifier")]
        private float storeImageScale;

        [SerializeField]
        private bool showDiscountBanner;
        [SerializeField, LocalizationKey, HideIf("showDiscountBanner", false)]
        private string discountKey;

        private ILoadableTexture guiTexture;

        public int Amount
        {
            get { return amount; }
        }

        public CurrencyID CurrencyID
        {
            get { return currencyID; }
        }

        public float StoreImageScale
        {
            get { return storeImageScale; }
        }

        public bool ShowDiscountBanner
        {
            get { return showDiscountBanner; }
        }

        public string DiscountLabel
        {
            get
            {
                // A null or empty key yields an empty label without calling Localize.
                if (string.IsNullOrEmpty(discountKey))
                {
                    return string.Empty;
                }

                return Localization.Localize(discountKey);
            }
        }

        public override ILoadableTexture GUITexture
        {
            get
            {
                if (guiTexture == null)
                {
                    // Created on first access and cached, so every later access returns the same
                    // wrapper.
                    guiTexture = new PreloadedTexture(storeImage);
                }

                return guiTexture;
            }
        }

        public override UnityEngine.Purchasing.ProductType ProductType
        {
            // Consumable means the same product can be bought repeatedly, each time granting the
            // amount again.
            get { return UnityEngine.Purchasing.ProductType.Consumable; }
        }

        public override string Description
        {
            get
            {
                // Coins and Diamonds each get their own localized format. For example, 500 coins
                // formats StoreDescriptionCoins with 500, while any other currency shows just
                // "500".
                if (currencyID == CurrencyID.Coins)
                {
                    var localizationKey = LocalizationKeys.StoreDescriptionCoins;
                    return localizationKey.FormatLocalized(amount);
                }
                else if (currencyID == CurrencyID.Diamonds)
                {
                    return LocalizationKeys.StoreDescriptionDiamonds.FormatLocalized(amount);
                }

                return amount.ToString();
            }
        }

        public override string ErrorDescription
        {
            get { return Description; }
        }

        protected override void Obtain()
        {
            Services.PlayerData.Currencies[currencyID].Add(amount);
            // The analytics event is sent after the currency is added, tagged with type iap and
            // the same currency and amount.
            VirtualTransactionEvents.SendAddCurrency(VirtualTransactionEvent.VirtualTransactionType.iap, currencyID, amount);
        }


        public override void OnValidate()
        {
            base.OnValidate();

            // The discount key is validated only when the banner is shown, so an unused key can
            // stay empty.
            if (showDiscountBanner)
            {
                ValidationUtility.ValidateLocalizationKey(discountKey, this);
            }
        }
    }
}
