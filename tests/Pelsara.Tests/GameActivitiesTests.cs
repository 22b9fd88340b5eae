using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.GameActivities;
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
}
