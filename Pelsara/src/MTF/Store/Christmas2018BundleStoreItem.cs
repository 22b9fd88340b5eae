/*
 * Describes a non-consumable store bundle that grants a configured coin amount plus a costume,
 * showing a fixed icon and a localized name. Obtain adds the coins, records a purchase unlock for
 * the costume in player data, and marks the costume as obtained in its inventory entry. The
 * costume and its lock sprite are exposed through ICostumeFromStoreItem.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Store;
using UnityEngine;

namespace Pelsara.MTF.Store
{
    public class Christmas2018BundleStoreItem : StoreItem, ICostumeFromStoreItem
    {
        [SerializeField]
        private Sprite icon;
        [SerializeField]
        private int coinAmount;
        [SerializeField]
        private CostumeItem costumeItem;
        [SerializeField]
        private Sprite lockSprite;

        private ILoadableTexture guiTexture;


        public int CoinAmount
        {
            get { return coinAmount; }
        }

        CostumeItem ICostumeFromStoreItem.CostumeItem
        {
            get { return costumeItem; }
        }

        Sprite ICostumeFromStoreItem.LockSprite
        {
            get { return lockSprite; }
        }

        public override ILoadableTexture GUITexture
        {
            get
            {
                // The wrapper is created on first access and cached, so every later access returns
                // the same instance.
                if (guiTexture == null)
                {
                    guiTexture = new PreloadedTexture(icon);
                }

                return guiTexture;
            }
        }

        public override UnityEngine.Purchasing.ProductType ProductType
        {
            get { return UnityEngine.Purchasing.ProductType.NonConsumable; }
        }

        public override string Description
        {
            get { return LocalizationKeys.StoreChristmas2018BundleName.Localized; }
        }

        public override string ErrorDescription
        {
            // Uses the same localized bundle name as the description.
            get { return Description; }
        }

        protected override void Obtain()
        {
            // The coins are added through the services player data, while the unlock goes through
            // the PlayerData singleton.
            Services.PlayerData.Currencies[CurrencyID.Coins].Add(coinAmount);
            Singleton<Player.PlayerData>.Instance.PurchaseUnlock(costumeItem);

            // The inventory entry is marked obtained after the unlock is recorded.
            costumeItem.ItemInInventory.Obtain();
        }
    }
}
