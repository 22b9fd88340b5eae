using System.Collections.Generic;
using AppsFlyerSDK;
using Pelsara.Framework.Core;
using Pelsara.MTF.Building;
using Pelsara.MTF.General;

namespace Pelsara.MTF.AppsFlyerAnalytics
{
    /// <summary>
    /// Starts the AppsFlyer SDK with the keys of the build environment and reports purchases and ad
    /// views to it.
    /// </summary>
    public class AppsFlyerService : SingletonBehaviour<AppsFlyerService>
    {
        protected override void Awake()
        {
            var buildEnvironment = SingletonScriptableObject<BuildEnvironment>.Instance;
            AppsFlyer.initSDK(buildEnvironment.AppsFlyerDevKey, buildEnvironment.AppsFlyerAppID);

            base.Awake();
        }

        public void TrackPurchaseEvent(string productID, string price, string currency)
        {
            AppsFlyer.sendEvent("af_purchase", new Dictionary<string, string>
            {
                { "af_content_id", productID },
                { "af_revenue", price },
                { "af_currency", currency },
            });
        }

        /// <summary>
        /// The action (e.g. "AdShown", "AdClicked") names the event; placement and ad type go with it.
        /// </summary>
        public void TrackWatchAdEvent(string placement, string adType, string action)
        {
            AppsFlyer.sendEvent(action, new Dictionary<string, string>
            {
                { "placement", placement },
                { "ad_type", adType },
            });
        }
    }
}
