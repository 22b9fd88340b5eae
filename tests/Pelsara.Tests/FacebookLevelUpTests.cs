/*
 * Drives a level-up while a Facebook service is attached and checks what reaches that service when
 * no session exists. The test polls the service for readiness for a bounded number of frames. It
 * captures the submit events into locals, so the outcome of the synchronous LevelUp call can be
 * read afterwards.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Social.Facebook;
using UnityEngine;
using Xunit;

public class FacebookLevelUpTests
{
    [Fact]
    public void LevelUpSubmitsTheLevelOnlyWhenLoggedIn()
    {
        TestGame.Start();
        PlayerData player = PlayerData.Instance;
        new GameObject("Windows").AddComponent<WindowManager>();
        var facebook = new GameObject("Facebook").AddComponent<TamagotchiFacebookService>();
        // Readiness can take a few frames. The loop stops as soon as the locator reports the
        // service ready, and the assert after it fails if ten frames were not enough.
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<IFacebookService>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<IFacebookService>());
        string failed = null;
        bool submitted = false;
        facebook.OnScoreSubmitFailEvent += error => failed = error;
        facebook.OnScoreSubmitSuccessEvent += () => submitted = true;

        // Adds exactly the XP that the next level's sheet entry requires, so the following LevelUp
        // has enough to advance one level.
        player.AddXP(PlayerLevelSheet.Instance[player.LevelIndex + 1].XPRequired);
        player.LevelUp();

        // The login stand-in never logs in: the submit is refused, the cached score still follows the level.
        Assert.False(facebook.IsLoggedIn());
        Assert.False(submitted);
        Assert.Equal("No publish permissions", failed);
        // Even though the submit failed, the cached local user's score still follows the new
        // LevelIndex.
        Assert.Equal(player.LevelIndex, facebook.CachedLocalUser.Score);
    }
}
