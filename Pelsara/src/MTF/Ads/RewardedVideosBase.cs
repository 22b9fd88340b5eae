/*
 * Availability arrives from the SDK through OnAvailabilityChanged and is passed on to listeners.
 * ShowAd stores the callback and placement for the one video in flight. SDK callbacks then set the
 * rewarded flag and send open, show and click analytics for that placement. Each show ends in
 * Finish, which clears the pending callback before calling it.
 */
using System;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Analytics;
using UnityEngine;

namespace Pelsara.MTF.Ads
{
    /// <summary>
    /// Rewarded videos, one show at a time. The show callback gets Rewarded when the reward came
    /// before the close, Closed when the video was closed early, and Error when it could not be
    /// shown. Not gated by the ad removal purchase.
    /// </summary>
    public abstract class RewardedVideosBase : AdsComponent
    {
        [TweakableField(TweakFlag.ReadOnly)]
        private bool isAvailable;

        [TweakableField]
        protected string status = String.Empty;

        private RewardedVideoPlacementID shownPlacementID;
        /// <summary>
        /// Non-null only while a video is in flight; CanShowAd uses it to refuse a second show.
        /// </summary>
        private Action<ShowAdResult> onFinished;
        private bool rewarded;
        private float showRequestTime;

        public event Action<bool> OnAdAvailabilityChangedEvent;

        public bool IsAvailable => isAvailable;

        protected abstract void RegisterForEvents();

        protected abstract void UnregisterFromEvents();

        protected abstract bool IsPlacementCapped(RewardedVideoPlacementID placementID);

        protected abstract void ShowAdInternal(RewardedVideoPlacementID placementID);

        public override void Initialize(AdsService adsService)
        {
            RegisterForEvents();
        }

        public override void AfterInitialized()
        {
            // Not used: the network loads rewarded videos by itself and reports availability.
        }

        public override void Release()
        {
            UnregisterFromEvents();
        }

        public bool CanShowAd(RewardedVideoPlacementID placementID)
        {
            return isAvailable && onFinished == null && !IsPlacementCapped(placementID);
        }

        public void ShowAd(RewardedVideoPlacementID placementID, Action<ShowAdResult> callback)
        {
            if (!CanShowAd(placementID))
            {
                status = "No video to show";
                // The callback runs synchronously here, before ShowAd returns, and no show state
                // is changed.
                callback(ShowAdResult.Error);
                return;
            }

            shownPlacementID = placementID;
            onFinished = callback;
            // Reset for each show, so a reward from an earlier video cannot mark this one as
            // rewarded.
            rewarded = false;
            showRequestTime = Time.realtimeSinceStartup;
            ShowAdInternal(placementID);
        }

        protected void OnAvailabilityChanged(bool available)
        {
            isAvailable = available;
            status = available ? "Video available" : "No video available";
            OnAdAvailabilityChangedEvent?.Invoke(available);
        }

        protected void OnAdOpened()
        {
            status = "Ad opened";
            // The open delay is measured from the ShowAd call, so it gives how long the video took
            // to appear.
            SendAdOpenedEvent(shownPlacementID, AdOpenedEvent.AdType.rewarded, Time.realtimeSinceStartup - showRequestTime);
            SendAdShowEvent(shownPlacementID, AdShownEvent.AdType.rewarded);
        }

        protected void OnAdRewarded()
        {
            status = "Ad rewarded";
            rewarded = true;
        }

        protected void OnAdClicked()
        {
            SendAdClickEvent(shownPlacementID, AdClickEvent.AdType.rewarded);
        }

        protected void OnAdClosed()
        {
            status = "Ad closed";
            Finish(rewarded ? ShowAdResult.Rewarded : ShowAdResult.Closed);
        }

        protected void OnAdShowFailed(IronSourceError error)
        {
            Debug.LogWarning($"Rewarded video show failed - {error}");
            status = $"Ad show failed: {error}";
            Finish(ShowAdResult.Error);
        }

        private void Finish(ShowAdResult result)
        {
            var callback = onFinished;
            // Clearing onFinished before the call lets the callback start another video, and a
            // second close or failure callback for the same show then does nothing.
            onFinished = null;
            callback?.Invoke(result);
        }
    }
}
