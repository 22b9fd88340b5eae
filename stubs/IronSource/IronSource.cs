// Stand-in for the IronSource ads SDK for Unity (ad network: not rebuilt). It answers as a device with no ad fill:
// banner and interstitial loads fail, and no rewarded video is available until a caller hands one over with
// IronSource.Agent.AddRewardedVideo(); a shown video then plays through (opened, rewarded, closed). Callbacks come at
// once, inside the call that causes them.
using System;
using UnityEngine;

public enum IronSourceBannerSize { BANNER }

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceError
{
    public IronSourceError(int code, string description) { Code = code; Description = description; }
    public int Code { get; }
    public string Description { get; }
    public override string ToString() => Code + " : " + Description;
}

public class IronSourcePlacement
{
    public IronSourcePlacement(string placementName) { PlacementName = placementName; }
    public string PlacementName { get; }
}

public static class IronSourceEvents
{
    public static Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdLeftApplicationEvent,
        onBannerAdScreenPresentedEvent, onBannerAdScreenDismissedEvent;
    public static Action<IronSourceError> onBannerAdLoadFailedEvent;

    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent, onRewardedVideoAdClickedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static Action onInterstitialAdReadyEvent, onInterstitialAdOpenedEvent, onInterstitialAdClickedEvent,
        onInterstitialAdClosedEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
}

public class IronSource
{
    public static IronSourceAgent Agent { get; } = new IronSourceAgent();
    public static string pluginVersion() => "stand-in";
    public static string unityVersion() => "stand-in";
}

public class IronSourceAgent
{
    static IronSourceError NoFill => new IronSourceError(509, "No ads to show");

    int rewardedVideos;

    public string AppKey { get; private set; }
    public bool IsPaused { get; private set; }

    public void init(string appKey) => AppKey = appKey;
    public string getAdvertiserId() => string.Empty;
    public void validateIntegration() => Debug.Log("IronSource stand-in: no ad network is integrated");
    public void onApplicationPause(bool pause) => IsPaused = pause;

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position) => IronSourceEvents.onBannerAdLoadFailedEvent?.Invoke(NoFill);
    // No banner is ever loaded, so there is nothing to display, hide or destroy.
    public void displayBanner() { }
    public void hideBanner() { }
    public void destroyBanner() { }

    public void loadInterstitial() => IronSourceEvents.onInterstitialAdLoadFailedEvent?.Invoke(NoFill);
    public void showInterstitial() => IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(NoFill);

    public bool isRewardedVideoPlacementCapped(string placementName) => false;

    public void AddRewardedVideo()
    {
        if (++rewardedVideos == 1) IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
    }

    public void showRewardedVideo(string placementName)
    {
        if (rewardedVideos == 0)
        {
            IronSourceEvents.onRewardedVideoAdShowFailedEvent?.Invoke(NoFill);
            return;
        }
        rewardedVideos--;
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement(placementName));
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
        if (rewardedVideos == 0) IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(false);
    }
}
