/*
 * Checks that a rewarded video placement fails when the ad agent holds no video and rewards once a
 * video is added. It also checks that the shown video is used up.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.AppsFlyerAnalytics;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void RewardedVideoRewardsOnlyWhenAVideoIsThere()
    {
        TestGame.Start();
        // The ad network stand-in keeps its videos between tests: start with none.
        typeof(IronSourceAgent).GetField("rewardedVideos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(IronSource.Agent, 0);
        new GameObject("Analytics").AddComponent<AnalyticsService>();
        new GameObject("AppsFlyer").AddComponent<AppsFlyerService>();
        RewardedVideosBase videos = new GameObject("Ads").AddComponent<AdsService>().RewardedVideos;
        var results = new List<ShowAdResult>();
        var placement = RewardedVideoPlacementID.ChristmasGift;

        Assert.False(videos.CanShowAd(placement));
        videos.ShowAd(placement, results.Add);
        IronSource.Agent.AddRewardedVideo();
        Assert.True(videos.IsAvailable);
        videos.ShowAd(placement, results.Add);

        // Results are recorded in call order: the ShowAd before any video gives Error, and the one
        // after AddRewardedVideo gives Rewarded.
        Assert.Equal(new[] { ShowAdResult.Error, ShowAdResult.Rewarded }, results);
        // After showing its only video, the agent must report nothing available.
        Assert.False(videos.IsAvailable);
    }
}
