using System.Collections.Generic;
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
        PlayerPrefs.DeleteAll();
        var service = new GameObject("GameActivities").AddComponent<TamagotchiGameActivitiesService>();

        Assert.Same(service, ServiceLocator.Instance.GetInstance<GameActivitiesService>());
        Assert.False(service.IsLoggedIn);
        Assert.False(service.AllowAutoLogin);

        bool? submitted = null, reported = null;
        service.Provider.SubmitScore(120, ok => submitted = ok);
        service.Provider.ReportAchievementProgress("first_pet", 0.5, ok => reported = ok);
        Assert.False(submitted);
        Assert.False(reported);
        Object.Destroy(service.gameObject);
    }

    /// The platform's side as the provider sees it: what progress it is handed.
    class Platform : IGameActivitiesProvider
    {
        public readonly List<double> Reports = new List<double>();
        public bool IsLoggedIn => true;
        public string LeaderboardID => "";
        public event System.Action<bool> OnLoginEvent { add { } remove { } }
        public void Login(System.Action<bool> callback = null) { }
        public void ShowLeaderboard(string leaderboardID = "") { }
        public void ShowAchievements() { }
        public void SubmitScore(long score) { }
        public void SubmitScore(long score, System.Action<bool> callback) { }
        public void SubmitScore(string leaderboardID, long score) { }
        public void SubmitScore(string leaderboardID, long score, System.Action<bool> callback) { }
        public void ReportAchievementProgress(string achievementID, double progress) => Reports.Add(progress);
        public void ReportAchievementProgress(string achievementID, double progress, System.Action<bool> callback) => Reports.Add(progress);
    }

    /// J7: 3 of the 7 daily gifts of the achievement reach the provider as the fraction 3/7, which it turns into percent.
    [Fact]
    public void AchievementProgressReachesTheProviderAsAFraction()
    {
        TestGame.Start();
        var service = new GameObject("GameActivities").AddComponent<TamagotchiGameActivitiesService>();
        var platform = new Platform();
        TestGame.Set(service, "cachedProvider", platform);

        for (int i = 0; i < 3; i++)
            Events.Game.DailyGifts.OnObtained.Dispatch();
        // (Objectives of the profiles of earlier tests in this process may report too.)
        Assert.Contains(platform.Reports, progress => System.Math.Abs(progress - 3.0 / 7.0) < 1e-4);
        Assert.All(platform.Reports, progress => Assert.InRange(progress, 0.0, 1.0));
        Object.Destroy(service.gameObject);
    }
}
