/*
 * Offers a rewarded video for one more spin of the ad gift box. Open also puts AdGiftBoxArea into
 * its wait-for-spin state and hides the flower glow. The watch button disables input and plays the
 * ad through AdGiftBoxUtility; the result either cancels the gift box sequence or starts the
 * respin sequence on VideoGiftWindow. Closing by button or back press cancels the sequence, and
 * each hide starts the interstitial cooldown.
 */
using System;
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.AdGiftBoxes;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Ads;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.AdGiftBoxes
{
    [RequireComponent(typeof(Window))]
    public class AdGiftBoxRespinWindow : SingletonWindow<AdGiftBoxRespinWindow>, IOnWindowShow, IOnWindowShown, IOnWindowHidden, IOnWindowBackPressed
    {
        [UnityEngine.SerializeField]
        private CanvasGroup canvasGroup;
        [UnityEngine.SerializeField]
        private RewardedVideoPlacementID placementID;
        [UnityEngine.SerializeField]
        private GenericButtonSubprefab watchVideoButton;
        [UnityEngine.SerializeField]
        private GenericButtonSubprefab closeButton;

        /// <summary>
        /// True when the rewarded-video service can show an ad for this placement.
        /// </summary>
        private bool IsAdGiftBoxAvailable
        {
            get
            {
                return Services.AdsService.RewardedVideos.CanShowAd(placementID);
            }
        }

        public void Open()
        {
            Window.Open();
            SingletonBehaviour<AdGiftBoxArea>.Instance.WaitForSpin();
            SingletonBehaviour<AdGiftBoxFlowerVisual>.Instance.HideGlow();
        }

        protected override void OnWindowInitialized()
        {
            watchVideoButton.OnClickEvent += OnWatchVideoClick;
            closeButton.OnClickEvent += OnCloseButtonClick;
        }

        private void OnCloseButtonClick()
        {
            SingletonBehaviour<VideoGiftWindow>.Instance.CancelGiftBoxSequence();
            Window.Close();
        }

        private void OnWatchVideoClick()
        {
            // Without an ad the click does nothing and the buttons stay usable.
            if(!IsAdGiftBoxAvailable)
            {
                return;
            }

            DisableInteraction();
            AdGiftBoxUtility.WatchAdRewardVideo(AdGiftBoxInteractionTargets.free_gift_home_respin, placementID, OnAdFinished);
        }

        /// <summary>
        /// Error: the window stays open and input is re-enabled so the player can retry. Closed:
        /// the window closes and the sequence is cancelled. Rewarded: input stays disabled and the
        /// window stays open while the respin sequence runs.
        /// </summary>
        private void OnAdFinished(ShowAdResult result)
        {
            switch (result)
            {
                case ShowAdResult.Error:
                    SingletonBehaviour<VideoGiftWindow>.Instance.CancelGiftBoxSequence();
                    EnableInteraction();
                    break;
                case ShowAdResult.Closed:
                    Window.Close();
                    SingletonBehaviour<VideoGiftWindow>.Instance.CancelGiftBoxSequence();
                    break;
                case ShowAdResult.Rewarded:
                    SingletonBehaviour<VideoGiftWindow>.Instance.StartGiftBoxRespinSequence();
                    break;
                 // Any other result throws.
                 default:
                    throw new ArgumentOutOfRangeException(nameof(result), result, null);
            }
        }

        private void DisableInteraction()
        {
            canvasGroup.interactable = false;
        }

        private void EnableInteraction()
        {
            canvasGroup.interactable = true;
        }

        /// <summary>
        /// Yields until the window is fully hidden, for coroutine callers.
        /// </summary>
        public IEnumerator CloseAndWaitForHiddenEnumerator()
        {
            Window.Close();
            yield return Window.WaitForHidden();
        }
        
        /// <summary>
        /// Each show re-enables input that an earlier ad attempt may have disabled.
        /// </summary>
        void IOnWindowShow.OnWindowShow()
        {
            EnableInteraction();
        }
        
        void IOnWindowShown.OnWindowShown()
        {
            // Reports the offer with the placement ID once the window is fully shown.
            AdProposedEvent.Send(placementID.ID, "free_gift_home_respin");
        }

        protected override void OnDestroy()
        {
            watchVideoButton.OnClickEvent -= OnWatchVideoClick;
            closeButton.OnClickEvent -= OnCloseButtonClick;    
            base.OnDestroy();
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            // Each hide starts the interstitial cooldown.
            Services.AdsService.Interstitials.StartCooldown();
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            OnCloseButtonClick();
        }
    }
}
