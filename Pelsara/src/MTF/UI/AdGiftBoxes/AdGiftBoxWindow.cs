/*
 * Decides whether the free gift can be offered and, on the watch-video click, either starts the
 * gift at once for a subscriber or plays a rewarded video through AdGiftBoxUtility and reacts to
 * its result. The canvas group's interactable flag is turned back on each time the window shows
 * and when the video reports back. Starting the gift closes this window before the VideoGiftWindow
 * sequence begins.
 */
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Store;
using Pelsara.MTF.UI.Ads;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.AdGiftBoxes
{
    /// <summary>
    /// Offers a free gift for watching a video; subscribers get it without the video. A watched
    /// video (or a subscriber's click) starts the gift wheel.
    /// </summary>
    public class AdGiftBoxWindow : SingletonWindow<AdGiftBoxWindow>, IOnWindowShow, IOnWindowShown
    {
        [SerializeField]
        private RewardedVideoPlacementID placementID = null;
        [SerializeField]
        private CanvasGroup canvasGroup = null;
        [SerializeField]
        private GenericButtonSubprefab watchVideoButton = null;
        [SerializeField]
        private GenericButtonSubprefab closeButton = null;

        public bool IsAdGiftBoxAvailable
        {
            // True for a subscriber even when no ad is ready, so the offer stays open for them.
            get { return StoreItem.MySubscriptionForever.Subscribed || Services.AdsService.RewardedVideos.CanShowAd(placementID); }
        }

        protected override void OnWindowInitialized()
        {
            watchVideoButton.OnClickEvent += OnWatchVideoClick;
            closeButton.OnClickEvent += OnCloseClick;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            watchVideoButton.OnClickEvent -= OnWatchVideoClick;
            closeButton.OnClickEvent -= OnCloseClick;
        }

        void IOnWindowShow.OnWindowShow()
        {
            canvasGroup.interactable = true;
        }

        void IOnWindowShown.OnWindowShown()
        {
            // Reports the offer once the window is fully shown, tagged with its placement and the
            // home free-gift target.
            AdProposedEvent.Send(placementID.ID, AdGiftBoxInteractionTargets.free_gift_home.ToString());
        }

        private void OnWatchVideoClick()
        {
            if (StoreItem.MySubscriptionForever.Subscribed)
            {
                StartGift();
                return;
            }

            // For a non-subscriber with no ad ready, the click does nothing.
            if (!IsAdGiftBoxAvailable)
            {
                return;
            }

            // Input stays off while the video plays.
            canvasGroup.interactable = false;
            AdGiftBoxUtility.WatchAdRewardVideo(AdGiftBoxInteractionTargets.free_gift_home, placementID, (ShowAdResult result) =>
            {
                canvasGroup.interactable = true;
                // A reward starts the gift and a closed video closes this window; any other result
                // leaves the window open and usable for another try.
                if (result == ShowAdResult.Rewarded)
                {
                    StartGift();
                }
                else if (result == ShowAdResult.Closed)
                {
                    Window.Close();
                }
            });
        }

        private void StartGift()
        {
            Window.Close();
            VideoGiftWindow.Instance.StartGiftBoxSequence();
        }

        private void OnCloseClick()
        {
            Window.Close();
        }
    }
}
