/*
 * Binds the interstitial flow of InterstitialsBase to the IronSource SDK. The base class calls
 * these overrides to hook and unhook the SDK's static interstitial events and to ask the SDK agent
 * to load or show an ad, and the SDK answers through the base class's handlers.
 */
namespace Pelsara.MTF.Ads
{
    /// <summary>
    /// Device interstitials backed by IronSource.
    /// </summary>
    public class Interstitials : InterstitialsBase
    {
        protected override void RegisterForEvents()
        {
            IronSourceEvents.onInterstitialAdReadyEvent += OnAdLoaded;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += OnAdLoadFailed;
            IronSourceEvents.onInterstitialAdOpenedEvent += OnAdOpened;
            IronSourceEvents.onInterstitialAdClickedEvent += OnAdClicked;
            IronSourceEvents.onInterstitialAdClosedEvent += OnAdClosed;
            IronSourceEvents.onInterstitialAdShowFailedEvent += OnAdShowFailed;
        }

        /// <summary>
        /// Must remove the same six handlers that RegisterForEvents added; the events are static,
        /// so any handler left attached would keep calling into this object after Release.
        /// </summary>
        protected override void UnregisterFromEvents()
        {
            IronSourceEvents.onInterstitialAdReadyEvent -= OnAdLoaded;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= OnAdLoadFailed;
            IronSourceEvents.onInterstitialAdOpenedEvent -= OnAdOpened;
            IronSourceEvents.onInterstitialAdClickedEvent -= OnAdClicked;
            IronSourceEvents.onInterstitialAdClosedEvent -= OnAdClosed;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= OnAdShowFailed;
        }

        protected override void LoadAdInternal()
        {
            IronSource.Agent.loadInterstitial();
        }

        protected override void ShowAdInternal()
        {
            IronSource.Agent.showInterstitial();
        }
    }
}
