/*
 * Drives a real IronSource banner at the top of the screen and keeps its own loaded and visible
 * flags in step with SDK callbacks. ShowBanner loads the banner when it isn't loaded and
 * redisplays it otherwise. The loaded callback either displays the banner or hides it at once if
 * the base class no longer allows it. A failed load destroys the banner, so the next ShowBanner
 * loads it again. Debug builds draw the two flags on screen.
 */
using UnityEngine;
using Pelsara.MTF.Tools;

namespace Pelsara.MTF.Ads
{
    public class Banners : BannersBase
    {
        /// <summary>
        /// These flags track SDK state for this class; the base class keeps a separate private
        /// isVisible.
        /// </summary>
        private bool isLoaded;
        private bool isVisible;

        protected override void RegisterForEvents()
        {
            IronSourceEvents.onBannerAdClickedEvent += OnAdClicked;
            IronSourceEvents.onBannerAdLeftApplicationEvent += OnAdLeftApplication;
            IronSourceEvents.onBannerAdLoadedEvent += OnLoaded;
            IronSourceEvents.onBannerAdLoadFailedEvent += OnLoadFailed;
            IronSourceEvents.onBannerAdScreenDismissedEvent += OnAdScreenDismissed;
            IronSourceEvents.onBannerAdScreenPresentedEvent += OnAdScreenPresented;

            if (Debug.isDebugBuild)
            {
                IMGUIEvents.OnGUIEvent += OnGUI;
            }
        }

        private void OnGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            
            GUI.color = Color.black;
            GUILayout.Label("Is loaded: " + isLoaded);
            GUILayout.Label("Is visible: " + isVisible);
            GUILayout.EndVertical();
        }
        
        private void OnLoadFailed(IronSourceError error)
        {
            Debug.Log("OnLoadFailed - Calling IronSource.Agent.destroyBanner");
            // Destroying clears the SDK banner, and resetting isLoaded makes the next ShowBanner
            // call loadBanner again.
            IronSource.Agent.destroyBanner();
            isLoaded = false;
            isVisible = false;
            
            OnAdLoadFailed(error);
        }

        private void OnLoaded()
        {
            isLoaded = true;
            isVisible = true;

            // canBeVisible can turn false while the load is pending, for example when a window
            // that forbids banners opens.
            if (canBeVisible)
            {
                Debug.Log("OnLoaded - Calling IronSource.Agent.displayBanner");
                IronSource.Agent.displayBanner();
                OnAdShown();
            }
            else
            {
                RemoveBannerInternal();
            }
        }

        protected override float GetBannerHeight()
        {
            // Fixed fraction of screen height; on a 2400-pixel-tall screen this is 190 pixels.
            return 0.079166666f * Screen.height;
        }

        public override void ShowBanner()
        {
            if (isLoaded == false)
            {
                Debug.LogFormat("ShowBanner - Calling IronSource.Agent.loadBanner({0}, {1})", IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
            }
            else
            {
                // displayBanner is skipped when already visible, but OnAdShown still runs, so the
                // base class marks the banner visible and sends a shown event.
                if (isVisible == false)
                {
                    Debug.Log("ShowBanner - Calling IronSource.Agent.displayBanner");
                    IronSource.Agent.displayBanner();                    
                }

                isVisible = true;
                OnAdShown();
            }
        }

        protected override void RemoveBannerInternal()
        {
            Debug.Log("RemoveBannerInternal - Calling IronSource.Agent.hideBanner");
            IronSource.Agent.hideBanner();
            isVisible = false;
        }
    }
}
