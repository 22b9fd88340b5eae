/*
 * Checks that a plain FacebookService, with no account signed in, reports failure for login, score
 * submit and friends load through each failure event, fires no success event, and keeps an empty
 * friends cache.
 */
using Pelsara.Framework.Social.Facebook;
using UnityEngine;
using Xunit;

public class FacebookTests
{
    /// <summary>
    /// An empty subclass, so the base service can be added as a component directly.
    /// </summary>
    class Facebook : FacebookService { }

    [Fact]
    public void LoginWithoutAccountFailsAndNothingIsLoadedOrSubmitted()
    {
        TestGame.Load();
        var facebook = new GameObject("Facebook").AddComponent<Facebook>();
        string loginError = null, submitError = null, friendsError = null;
        // One flag is shared by both success events, so either event firing makes the test fail.
        var succeeded = false;
        facebook.OnLoginSuccessEvent += () => succeeded = true;
        facebook.OnScoreSubmitSuccessEvent += () => succeeded = true;
        facebook.OnLoginFailEvent += error => loginError = error;
        facebook.OnScoreSubmitFailEvent += error => submitError = error;
        facebook.OnFriendsLoadFailEvent += error => friendsError = error;

        facebook.Login();
        facebook.SubmitHighscore(7);
        facebook.LoadFriends();

        Assert.False(succeeded);
        Assert.False(facebook.IsLoggedIn());
        Assert.Equal("Cancelled", loginError);
        Assert.Equal("No publish permissions", submitError);
        Assert.Equal("Not logged in to Facebook", friendsError);
        Assert.Empty(facebook.CachedFriends);
    }
}
