/*
 * Helpers that play a rewarded video from gift box UI. Both overloads log a UI interaction event
 * named after the target, show a no-connection error when the device is offline and otherwise ask
 * the ads service for the ad. The Action overload hides the result: only Rewarded grants a random
 * reward through RewardWindow, while Error and Closed call the callback directly. The
 * Action<ShowAdResult> overload passes the result on.
 */
using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.Utilities;
using Pelsara.MTF.Ads;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Alert;
using Pelsara.MTF.UI.Rewards;
using UnityEngine;

namespace Pelsara.MTF.UI.AdGiftBoxes
{
    public static class AdGiftBoxUtility
    {
        public static void WatchAdRewardVideo(AdGiftBoxInteractionTargets uiInteractionTarget, RewardedVideoPlacementID placementID, Action callback)
        {
            // The enum value's name becomes the interaction event name.
            Services.AnalyticsService.SendUiInteractionEvent(uiInteractionTarget.ToString(), directAction: false, possibleAction: true);

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline, the ad is never requested and the callback goes to the error alert.
                SingletonBehaviour<AlertWindowIconButtons>.Instance.ShowError(Localizations.LocalizationKeys.AdsNoConnectionError, callback);
                return;
            }

            Services.AdsService.RewardedVideos.ShowAd(placementID, CreateOnFinishedCallback(callback));
        }
        
        public static void WatchAdRewardVideo(AdGiftBoxInteractionTargets uiInteractionTarget, RewardedVideoPlacementID placementID, Action<ShowAdResult> callback)
        {
            Services.AnalyticsService.SendUiInteractionEvent(uiInteractionTarget.ToString(), directAction: false, possibleAction: true);

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline is reported as Error through the alert, so callers handle it like a
                // failed ad.
                SingletonBehaviour<AlertWindowIconButtons>.Instance.ShowError(Localizations.LocalizationKeys.AdsNoConnectionError, () => callback.Invoke(ShowAdResult.Error));
                return;
            }

            Services.AdsService.RewardedVideos.ShowAd(placementID, callback);
        }

        private static Action<ShowAdResult> CreateOnFinishedCallback(Action callback)
        {
            return result =>
            {
                switch (result)
                {
                    case ShowAdResult.Error:
                        callback.Invoke();
                        break;
                    case ShowAdResult.Closed:
                        callback.Invoke();
                        break;
                    case ShowAdResult.Rewarded:
                        OnAdRewarded(callback);
                        break;
                    default:
                        // Any other result throws.
                        throw new ArgumentOutOfRangeException(nameof(result), result, null);
                }
            };
        }

        /// <summary>
        /// Public reward step: picks a random row of AdRewardsSheet, loads its texture
        /// synchronously so the window can show it, and hands ObtainReward and the callback to
        /// RewardWindow.
        /// </summary>
        public static void OnAdRewarded(Action callback)
        {
            var rewardRecord = AdRewardsSheet.Instance.Random();
           
            rewardRecord.GUITexture.LoadInstantly();
            SingletonBehaviour<RewardWindow>.Instance.Show(rewardRecord.GUITexture, Localizations.LocalizationKeys.AdsReward.Localized, rewardRecord.Description, rewardRecord.ObtainReward, callback);
        }
    }
}
