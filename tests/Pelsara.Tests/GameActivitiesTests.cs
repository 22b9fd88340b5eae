/*
 * Checks the Tamagotchi game-activities service in two states. With no account, auto-login ends up
 * disabled and provider calls report failure. With Play Games authenticated, daily-gift events
 * become achievement progress in percent, kept within 0 to 100.
 */
using GooglePlayGames;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.GameActivities;
using Pelsara.MTF;
using Pelsara.MTF.GameActivities;
using UnityEngine;
using Xunit;

public class GameActivitiesTests
{
    [Fact]
    public void AutoLoginWithoutAccountFailsReportsNothingAndStopsAutoLogin()
    {
        TestGame.Load();
        // Clears saved preferences, so no stored auto-login choice affects the result.
        PlayerPrefs.DeleteAll();
        var service = new GameObject("GameActivities").AddComponent<TamagotchiGameActivitiesService>();

        // Adding the component is enough for the locator to return it under its
        // GameActivitiesService base type.
        Assert.Same(service, ServiceLocator.Instance.GetInstance<GameActivitiesService>());
        Assert.False(service.IsLoggedIn);
        Assert.False(service.AllowAutoLogin);

        bool? submitted = null, reported = null;
        // Both callbacks are expected to run at once with false. The nullable locals tell a false
        // result apart from a callback that never ran.
        service.Provider.SubmitScore(120, ok => submitted = ok);
        service.Provider.ReportAchievementProgress("first_pet", 0.5, ok => reported = ok);
        Assert.False(submitted);
        Assert.False(reported);
        Object.Destroy(service.gameObject);
    }

    /// 3 of the 7 daily gifts of the achievement reach Play Games, through the Android provider, as 3/7 in percent.
    [Fact]
    public void AchievementProgressReachesPlayGamesInPercent()
    {
        TestGame.Start();
        var service = new GameObject("GameActivities").AddComponent<TamagotchiGameActivitiesService>();
        PlayGamesPlatform.SetAuthenticatedForTest(true);
        PlayGamesPlatform.Instance.achievementProgress.Clear();

        // Three dispatches against a seven-gift objective give 3 / 7 × 100 ≈ 42.857, matched below
        // within 0.01.
        for (int i = 0; i < 3; i++)
            Events.Game.DailyGifts.OnObtained.Dispatch();
        // Authentication is switched off before the asserts, so a failing assert cannot leave the
        // platform authenticated.
        PlayGamesPlatform.SetAuthenticatedForTest(false);
        Object.Destroy(service.gameObject);
        // (Objectives of the profiles of earlier tests in this process may report too.)
        Assert.Contains(PlayGamesPlatform.Instance.achievementProgress.Values, percent => System.Math.Abs(percent - 300.0 / 7.0) < 1e-2);
        Assert.All(PlayGamesPlatform.Instance.achievementProgress.Values, percent => Assert.InRange(percent, 0.0, 100.0));
    }
}
