/*
 * Binds the rewarded video flow of RewardedVideosBase to the IronSource SDK. These overrides hook
 * and unhook the SDK's static rewarded video events, and they pass placement IDs to the SDK agent
 * to check capping and to show a video.
 */
namespace Pelsara.MTF.Ads
{
    /// <summary>
    /// Device rewarded videos backed by IronSource.
    /// </summary>
    public class RewardedVideos : RewardedVideosBase
    {
        protected override void RegisterForEvents()
        {
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnAvailabilityChanged;
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnAdOpened;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewarded;
            IronSourceEvents.onRewardedVideoAdClickedEvent += OnClicked;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnAdClosed;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnAdShowFailed;
        }

        protected override void UnregisterFromEvents()
        {
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnAvailabilityChanged;
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnAdOpened;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewarded;
            IronSourceEvents.onRewardedVideoAdClickedEvent -= OnClicked;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= OnAdClosed;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnAdShowFailed;
        }

        /// <summary>
        /// The SDK passes the placement here, but the base class already remembers the shown
        /// placement, so the argument is dropped.
        /// </summary>
        private void OnRewarded(IronSourcePlacement placement)
        {
            OnAdRewarded();
        }

        private void OnClicked(IronSourcePlacement placement)
        {
            OnAdClicked();
        }

        /// <summary>
        /// A capped placement has reached the limit the ad network sets for it, which makes
        /// CanShowAd false for that placement even while a video is available.
        /// </summary>
        protected override bool IsPlacementCapped(RewardedVideoPlacementID placementID)
        {
            return IronSource.Agent.isRewardedVideoPlacementCapped(placementID.ID);
        }

        protected override void ShowAdInternal(RewardedVideoPlacementID placementID)
        {
            IronSource.Agent.showRewardedVideo(placementID.ID);
        }
    }
}
