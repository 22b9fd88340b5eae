/*
 * Describes the non-consumable coin doubler product with a fixed icon and localized text. Obtain
 * grants nothing here, so the item has effect only through its IsOwned state, which also counts
 * owning the starter pack.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Store;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Pelsara.MTF.Store
{
    public class CoinDoublerStoreItem : StoreItem
    {
        [SerializeField]
        private Sprite icon;

        private ILoadableTexture guiTexture;


        public override ILoadableTexture GUITexture
        {
            get
            {
                if (guiTexture == null)
                {
                    guiTexture = new PreloadedTexture(icon);
                }

                return guiTexture;
            }
        }

        public override ProductType ProductType
        {
            get { return ProductType.NonConsumable; }
        }

        public override string Description
        {
            get { return LocalizationKeys.StoreCoinDoubler.Localized; }
        }

        public override string ErrorDescription
        {
            get { return LocalizationKeys.StoreCoinDoubler.Localized; }
        }

        public override bool IsOwned
        {
            // For example, a player who bought only the starter pack has base.IsOwned false but
            // StarterPack.IsOwned true, so the coin doubler still counts as owned.
            get { return base.IsOwned || StarterPack.IsOwned; }
        }

        protected override void Obtain()
        {
        }
    }
}
