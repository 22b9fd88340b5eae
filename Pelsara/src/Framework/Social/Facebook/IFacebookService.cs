/*
 * Contract for a Facebook integration in which void requests such as Login, LoadMyInfo,
 * LoadFriends, LoadScores and SubmitHighscore have paired success and fail events. The fail events
 * are typed with ErrorDelegate. User and user-list events use FacebookUserDelegate and
 * FacebookUsersDelegate. The local user, friends and leaderboard are also exposed as cached
 * properties. All these delegate types are nested in FacebookService, so this interface depends on
 * that class.
 */
using System.Collections.Generic;

namespace Pelsara.Framework.Social.Facebook {
  public interface IFacebookService {
    event FacebookService.VoidDelegate OnLoginSuccessEvent;
    event FacebookService.ErrorDelegate OnLoginFailEvent;
    event FacebookService.VoidDelegate OnLogoutEvent;
    event FacebookService.VoidDelegate OnLoginWithPublishPermissionsSuccessEvent;
    event FacebookService.ErrorDelegate OnLoginWithPublishPermissionsFailEvent;
    event FacebookService.FacebookUserDelegate OnLocalUserLoadedSuccessEvent;
    event FacebookService.ErrorDelegate OnLocalUserLoadFailEvent;
    event FacebookService.FacebookUsersDelegate OnFriendsLoadedSuccessEvent;
    event FacebookService.ErrorDelegate OnFriendsLoadFailEvent;
    event FacebookService.FacebookUsersDelegate OnScoresLoadedSuccessEvent;
    event FacebookService.ErrorDelegate OnScoresLoadFailEvent;
    event FacebookService.VoidDelegate OnScoreSubmitSuccessEvent;
    event FacebookService.ErrorDelegate OnScoreSubmitFailEvent;

    FacebookUser CachedLocalUser { get; }

    List<FacebookUser> CachedFriends { get; }

    List<FacebookUser> CachedLeaderboard { get; }

    void Login ();

    void LoginWithPublishPermissions ();

    void LoadFriends ();

    void ClearScoreData ();

    void SubmitHighscore (long score);

    void Logout ();

    bool IsLoggedIn ();

    bool HasPublishPermissions ();

    void LoadMyInfo ();

    void LoadScores ();
  }
}
