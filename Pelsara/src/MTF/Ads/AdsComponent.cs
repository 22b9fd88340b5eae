/*
 * Defines the shared lifecycle for ad components and the analytics reporting they use. The owning
 * service initializes each component with itself, later calls AfterInitialized once setup has run,
 * and calls Release at teardown; subclasses implement these three steps. The static helpers turn
 * an optional placement into an identifier, using "Default" when it is null, then forward the
 * event to analytics and, for shown and clicked ads, also to the AppsFlyer tracker.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.AppsFlyerAnalytics;
using Pelsara.MTF.General;

namespace Pelsara.MTF.Ads
{
    [TweakableClass(AdsService.TweakPanelCategory)]
    public abstract class AdsComponent
    {
        public abstract void Initialize(AdsService adsService);
        
        public abstract void AfterInitialized();
        
        public abstract void Release();

        protected static void SendAdShowEvent(PlacementID placementID, AdShownEvent.AdType adType)
        {
            var placement = "Default";
            if (placementID != null)
            {
                placement = placementID.ID;
            }

            AdShownEvent.Send(placement, Services.AnalyticsService.LastUITargetID.MainWindow, adType);
            SingletonBehaviour<AppsFlyerService>.Instance.TrackWatchAdEvent(placement, adType.ToString(), "AdShown");
        }

        protected static void SendAdOpenedEvent(PlacementID placementID, AdOpenedEvent.AdType adType, float loadTime)
        {
            var placement = "Default";
            if (placementID != null)
            {
                placement = placementID.ID;
            }
           
            // Opened events include the load time and go only to analytics, not to the AppsFlyer
            // tracker.
            AdOpenedEvent.Send(placement, adType, loadTime);
        }

        protected static void SendAdClickEvent(PlacementID placementID, AdClickEvent.AdType adType)
        {
            var placement = "Default";
            if (placementID != null)
            {
                placement = placementID.ID;
            }

            AdClickEvent.Send(placement, Services.AnalyticsService.LastUITargetID.MainWindow, adType);
            SingletonBehaviour<AppsFlyerService>.Instance.TrackWatchAdEvent(placement, adType.ToString(), "AdClicked");
        }
    }
}
