using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Pelsara.MTF.Store
{
    /// <summary>
    /// Subscription whose running time comes from the store receipt; it counts as owned only
    /// while the player data holds an end date that has not passed.
    /// </summary>
    public class SubscriptionStoreItem : StoreItem
    {
        [SerializeField]
        private Sprite icon;
        [SerializeField, LocalizationKey]
        private string descriptionKey;

        private ILoadableTexture guiTexture;


        public bool Subscribed
        {
            get { return Singleton<PlayerData>.Instance.IsSubscriptionActive(ProductID); }
        }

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
            get { return ProductType.Subscription; }
        }

        public override string Description
        {
            get { return Localization.Localize(descriptionKey); }
        }

        public override string ErrorDescription
        {
            get { return Description; }
        }

        public override bool IsOwned
        {
            // A purchase recorded once does not count after the subscription has run out.
            get { return Subscribed; }
        }

        protected override void Obtain()
        {
            // Nothing to grant here: StoreService sets the end date from the validated receipt.
        }
    }
}
