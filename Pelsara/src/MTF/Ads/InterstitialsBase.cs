/*
 * The lifecycle is Initialize, then AfterInitialized, then Release. Initialize hooks the ad
 * events, starts the cooldown and subscribes to window shows once the window service is ready;
 * AfterInitialized requests the first load. Loading runs as a loop driven by SDK callbacks: a load
 * sets isLoaded, a window show uses it up, and a close or a failed show requests the next ad,
 * while a failed load retries after a delay. Status and isLoaded are shown in the tweak panel.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using UnityEngine;

namespace Pelsara.MTF.Ads
{
    /// <summary>
    /// Shows a loaded interstitial when a default-layer window that allows ads opens, at most once
    /// per cooldown and only for players who may see banners and interstitials. The cooldown runs
    /// from start-up, after each interstitial, and whenever StartCooldown is called.
    /// </summary>
    public abstract class InterstitialsBase : AdsComponent
    {
        private const float COOLDOWN_DURATION = 180.0f;

        /// <summary>
        /// Seconds to wait before loading again after a failed load.
        /// </summary>
        private const float RELOAD_AFTER_ERROR_DURATION = 60.0f;

        [TweakableField]
        protected string status = String.Empty;

        [TweakableField(TweakFlag.ReadOnly)]
        private bool isLoaded;

        private float cooldownEndTime;
        private float loadRequestTime;
        private float loadDuration;
        private AdsService adsService;

        protected abstract void RegisterForEvents();

        protected abstract void UnregisterFromEvents();

        protected abstract void LoadAdInternal();

        protected abstract void ShowAdInternal();

        /// <summary>
        /// Uses real time since start-up, so the cooldown keeps counting regardless of Unity's time
        /// scale.
        /// </summary>
        public bool IsInCooldown => Time.realtimeSinceStartup < cooldownEndTime;

        /// <summary>
        /// Relies on Initialize having run, because adsService is set there.
        /// </summary>
        public bool CanShowAd => isLoaded && !IsInCooldown && adsService.CanShowBannerOrInterstitial;

        public override void Initialize(AdsService adsService)
        {
            RegisterForEvents();

            this.adsService = adsService;
            // Starting the cooldown here means no interstitial shows in the first 180 seconds
            // after initialization, even if one loads earlier.
            StartCooldown();

            Services.References.WindowService.WaitForInstance(delegate(IWindowService instance)
            {
                instance.OnShowWindowEvent += OnShowWindow;
            }, ServiceInstanceState.Ready);
        }

        public override void AfterInitialized()
        {
            LoadAd();
        }

        public override void Release()
        {
            UnregisterFromEvents();

            if (Services.References.WindowService.Exists)
            {
                Services.WindowService.OnShowWindowEvent -= OnShowWindow;
            }
        }

        public void StartCooldown()
        {
            cooldownEndTime = Time.realtimeSinceStartup + COOLDOWN_DURATION;
        }

        private void OnShowWindow(Window window)
        {
            // Only windows on the default layer whose ID allows banners can trigger an ad.
            if (window == null || window.Layer != WindowLayer.Default || !window.ID.CanShowBannerInWindow)
            {
                return;
            }

            if (CanShowAd)
            {
                // isLoaded is cleared before the show, so the same loaded ad is never shown twice;
                // the next load comes from the close or show-failure callback.
                isLoaded = false;
                StartCooldown();
                ShowAdInternal();
            }
        }

        [TweakAction]
        private void LoadAd()
        {
            status = "Loading interstitial";
            // The request time lets OnAdLoaded work out how long the load took, and that duration
            // is reported when the ad opens.
            loadRequestTime = Time.realtimeSinceStartup;
            LoadAdInternal();
        }

        protected void OnAdLoaded()
        {
            status = "Ad loaded";
            isLoaded = true;
            loadDuration = Time.realtimeSinceStartup - loadRequestTime;
        }

        protected void OnAdLoadFailed(IronSourceError error)
        {
            Debug.LogWarning($"Interstitial load failed - {error}");
            status = $"Ad load failed: {error}";
            isLoaded = false;
            // Unlike a show failure, a load failure waits 60 s before loading again, so repeated
            // failures do not retry at once.
            Routine.WaitForSeconds(RELOAD_AFTER_ERROR_DURATION, LoadAd);
        }

        protected void OnAdOpened()
        {
            status = "Ad opened";
            // Interstitials have no placement, so null is passed in its place; loadDuration comes
            // from the last successful load.
            SendAdOpenedEvent(null, AdOpenedEvent.AdType.interstitial, loadDuration);
            SendAdShowEvent(null, AdShownEvent.AdType.interstitial);
        }

        protected void OnAdClicked()
        {
            SendAdClickEvent(null, AdClickEvent.AdType.interstitial);
        }

        /// <summary>
        /// The cooldown runs again from the close, so the player gets a full break after the ad.
        /// </summary>
        protected void OnAdClosed()
        {
            status = "Ad closed";
            StartCooldown();
            LoadAd();
        }

        protected void OnAdShowFailed(IronSourceError error)
        {
            Debug.LogWarning($"Interstitial show failed - {error}");
            status = $"Ad show failed: {error}";
            // isLoaded is already false from OnShowWindow, so a new load is requested right away,
            // without the error delay, and the cooldown started there still applies.
            LoadAd();
        }
    }
}
