/*
 * Owns the interstitial, rewarded video and banner components, starts them up and exposes them
 * with device and SDK details for the tweak panel. The constructor creates the concrete
 * components. Awake initializes each one, registers it with the tweak panel, starts the IronSource
 * SDK with the app key from the build environment, then calls each component's AfterInitialized
 * after a fixed delay. OnDestroy releases every component, and Unity's pause notifications are
 * passed on to the SDK.
 */
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Building;
using Pelsara.MTF.General;
using UnityEngine;
using System.Collections.Generic;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.Ads
{
	[ServiceInterface]
	[TweakableClass(TweakPanelCategory)]
	public class AdsService : AutoRegisterService<AdsService>
    {
		public const string TweakPanelCategory = "Ads";
		[TweakableField]
		public string DeviceName
        {
            get
            {
                return SystemInfo.deviceName;
            }
        }

		[TweakableField]
		public string DeviceModel
        {
            get
            {
                return SystemInfo.deviceModel;
            }
        }

		[TweakableField]
		public string DeviceUniqueIdentifier
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
        }

		[TweakableField]
        public string AdvertiserID
        {
            get
            {
                // In the editor the SDK agent is not queried and a placeholder text is shown
                // instead.
                if (Application.isEditor)
                    return "<not applicable>";

                return IronSource.Agent.getAdvertiserId();
            }
        }

		[TweakableField]
        public string PluginVersion
        {
            get
            {
				return IronSource.pluginVersion();
            }
        }

		[TweakableField]
        public string UnityVersion
        {
			get
			{
				return IronSource.unityVersion();
            }
        }

		public InterstitialsBase Interstitials
		{
			get
            {
				return interstitials;
            }
        }

		public BannersBase Banners
        {
            get
            {
				return banners;
            }
        }

		public RewardedVideosBase RewardedVideos
        {
            get
            {
				return rewardedVideos;
            }
        }

		[TweakableField]
        public bool HasPaidOffAds
        {
            get
            {
				return Singleton<PlayerData>.Instance.HasPaidOffAds;
            }
        }

		[TweakableField]
		public bool CanShowBannerOrInterstitial
		{
			get
			{
				// Banners and interstitials need both conditions: ads not paid off and
				// HasUnlockedTeen set; rewarded videos are not gated by this property.
				return !HasPaidOffAds && PlayerData.GameStats.HasUnlockedTeen;
            }
		}

		private readonly InterstitialsBase interstitials;
		private readonly BannersBase banners;
        private readonly RewardedVideosBase rewardedVideos;
        /// <summary>
        /// Filled in Awake as interstitials, rewarded videos, banners; Initialize, AfterInitialized
        /// and Release all run in this order.
        /// </summary>
        private readonly List<AdsComponent> adsComponents = new List<AdsComponent>();

        /// <summary>
        /// Seconds between starting the SDK and calling AfterInitialized on the components.
        /// </summary>
        private const float CONTINUE_INITIALIZATION_WAIT_DURATION = 15.0f;

        public AdsService()
        {
	        // The SDK-backed Banners class is chosen here, not the editor simulation.
	        banners = new Banners(); 
            rewardedVideos = new RewardedVideos();
            interstitials = new Interstitials();
        }
        
        protected override void Awake()
        {
            adsComponents.Add(interstitials);
            adsComponents.Add(rewardedVideos);
            adsComponents.Add(banners);
            // Components subscribe to SDK events in Initialize, so their handlers are in place
            // before IronSource.Agent.init runs below.
            adsComponents.ForEach((c) => { c.Initialize(this); });
            adsComponents.ForEach(TweakPanel.RegisterTweakableObject);
            
            Debug.Log("Calling IronSource.Agent.init");
	        IronSource.Agent.init(SingletonScriptableObject<BuildEnvironment>.Instance.IronSourceAppKey);

	        // AfterInitialized runs on a timer, not on an SDK readiness callback, so it fires 15
	        // seconds after Awake whether or not the SDK is ready.
	        Routine.WaitForSeconds(CONTINUE_INITIALIZATION_WAIT_DURATION, delegate
            {
                Debug.Log("Calling IronSource.Agent.validateIntegration");
                adsComponents.ForEach(c => c.AfterInitialized());
            });
            
            base.Awake();
        }

		protected override void OnDestroy()
        {
            adsComponents.ForEach(c => c.Release());
            base.OnDestroy();
        }

        [TweakAction]
        private void ValidateIntegration()
        {
            Debug.Log("Calling IronSource.Agent.validateIntegration");
            IronSource.Agent.validateIntegration();
        }
        
        /// <summary>
        /// Unity message; passes each pause and resume on to the SDK as it happens.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
		{
		    Debug.LogFormat("Calling IronSource.Agent.onApplicationPause({0})", pauseStatus);
		    IronSource.Agent.onApplicationPause(pauseStatus);
		}
	}
}
