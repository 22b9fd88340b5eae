/*
 * Decides whether a banner may appear, based on the window being shown and the player's ad state,
 * and leaves loading and displaying to subclasses. Initialize subscribes to the subclass's SDK
 * events and, once the window service is ready, to window-shown and focus-changed events. Each of
 * those window events recomputes canBeVisible, then shows or removes the banner. Subclasses report
 * shown, clicked and failed ads back through the protected handlers, which set the tweak panel
 * status, send analytics and retry a failed load after a minute if banners are still allowed.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.ReleaseNotes;
using UnityEngine;

namespace Pelsara.MTF.Ads
{
    public abstract class BannersBase : AdsComponent
    {
        /// <summary>
        /// Seconds to wait after a failed load before trying again.
        /// </summary>
        private const float RELOAD_AFTER_ERROR_DURATION = 60.0f;
        
        [TweakableField]
        protected string status = String.Empty;
       
        /// <summary>
        /// Set by OnAdShown and cleared by RemoveBanner or a failed load.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        private bool isVisible;
        
        /// <summary>
        /// Whether the current window and player state allow a banner; written only in
        /// UpdateBannerVisibilityInWindow and read by subclasses and the retry.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        protected bool canBeVisible;

        private AdsService adsService;
        
        protected abstract float GetBannerHeight();

        public abstract void ShowBanner();
        
        protected abstract void RemoveBannerInternal();
        
        protected abstract void RegisterForEvents();
        
        public override void Initialize(AdsService adsService)
        {
            RegisterForEvents();
            
            this.adsService = adsService;
            
            Services.References.WindowService.WaitForInstance(delegate(IWindowService instance)
            {
                instance.OnShowWindowEvent += OnShowWindow;
                instance.OnFocusWindowChangedEvent += OnFocusWindowChanged;
            }, ServiceInstanceState.Ready);
        }

        private void OnFocusWindowChanged(Window fromWindow, Window toWindow)
        {
            // If focus moves to no window, the banner is left as it is.
            if (toWindow == null)
            {
                return;
            }
            
            UpdateBannerVisibilityInWindow(toWindow);
        }

        private void OnShowWindow(Window window)
        {
            UpdateBannerVisibilityInWindow(window);
        }

        private void UpdateBannerVisibilityInWindow(Window window)
        {
            // While a ReleaseNotesGUI instance exists, canBeVisible is cleared without calling
            // RemoveBanner, and the window is not checked.
            if (SingletonBehaviour<ReleaseNotesGUI>.Instance != null)
            {
                canBeVisible = false;
                
                return;
            }
            
            if (window == null)
            {
                return;
            }

            // Windows on other layers leave the banner state unchanged.
            if (window.Layer != WindowLayer.Default)
            {
                return;
            }

            if (window.ID.CanShowBannerInWindow && adsService.CanShowBannerOrInterstitial)
            {
                canBeVisible = true;
                
                // A banner already marked visible is not shown again.
                if (isVisible) 
                {
                    return;
                }
                
                ShowBanner();
            }
            else
            {
                canBeVisible = false;
                
                // RemoveBanner runs even when no banner is showing.
                RemoveBanner();
            }
        }

        public override void AfterInitialized()
        {
            // Not used
        }

        public override void Release()
        {
            // If the window service no longer exists, unsubscribing is skipped.
            if (Services.References.WindowService.Exists == false)
            {
                return;
            }

            Services.WindowService.OnShowWindowEvent -= OnShowWindow;
            Services.WindowService.OnFocusWindowChangedEvent -= OnFocusWindowChanged;
        }

        public float BannerHeight => GetBannerHeight();
        public bool IsVisible => isVisible;

        [TweakAction]
        private void TestLoadAd()
        {
            status = "Loading banner";
            ShowBanner();
        }

        [TweakAction]
        public void RemoveBanner()
        {
            isVisible = false;
            RemoveBannerInternal();
        }

        protected void OnAdClicked()
        {
            Debug.Log("OnAdClicked");

            status = "Ad clicked";
            // Banners have no placement, so the events report "Default".
            SendAdClickEvent(null, AdClickEvent.AdType.banner);
        }

        protected void OnAdLeftApplication()
        {
            Debug.Log("OnAdLeftApplication");	

            status = "Ad left application";
        }

        protected void OnAdShown()
        {
            Debug.Log("OnAdShown");
            status = "Ad shown";
            isVisible = true;

            // A banner can finish showing after a window that forbids it has opened; it is removed
            // at once and no shown event is sent.
            if (canBeVisible == false)
            {
                RemoveBanner();
            }
            else
            {
                SendAdShowEvent(null, AdShownEvent.AdType.banner);
            }
        }

        protected void OnAdLoadFailed(IronSourceError obj)
        {
            string messageFormat = $"OnAdLoadFailed - {obj}";
            Debug.LogWarning(messageFormat);
           
            status = $"Ad load failed: {obj}";
            isVisible = false;

            if (canBeVisible)
            {
                // The retry checks canBeVisible again after 60 seconds, because the window may
                // have changed in the meantime.
                Routine.WaitForSeconds(RELOAD_AFTER_ERROR_DURATION, RetryShowBanner);
            }
        }

        private void RetryShowBanner()
        {
            if (canBeVisible == false)
            {
                return;
            }
            
            ShowBanner();
        }

        protected void OnAdScreenDismissed()
        {
            Debug.Log("OnAdScreenDismissed");	

            status = "Ad closed";
        }

        protected void OnAdScreenPresented()
        {
            Debug.Log("OnAdScreenPresented");

            status = "Ad screen presented";
        }	    
    }
}
