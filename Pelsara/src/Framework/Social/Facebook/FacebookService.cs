/*
 * Wraps the Facebook SDK so game code can log in, read the local user, friends and the app's
 * scores, and submit or clear a score. Results come back through paired success and fail events.
 * Awake starts the SDK, and once it is ready a session that is already logged in loads the local
 * user. A successful read-permission login then starts loading user info, starts loading friends,
 * and asks for publish permission. Every Graph call goes through Request, which fails at once when
 * not logged in and otherwise passes the parsed result dictionary to a success callback. The three
 * caches are shared state: ApplyScores copies leaderboard scores into the local user and friends
 * after either friends or scores load, so the order in which they arrive does not matter.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Pelsara.Framework.Social.Facebook
{
    /// <summary>
    /// Facebook through the SDK: login (read permissions, then publish permissions for scores), the
    /// local user, friends and the app's score board. Every request ends in its success or fail
    /// event, raised by an overridable Dispatch method.
    /// </summary>
    public abstract class FacebookService : MonoBehaviour, IFacebookService
    {
        public delegate void VoidDelegate();
        public delegate void ErrorDelegate(string error);
        public delegate void FacebookUserDelegate(FacebookUser user);
        public delegate void FacebookUsersDelegate(List<FacebookUser> users);

        /// <summary>
        /// Read permissions are asked for at Login; publish permission is asked for in a separate
        /// login afterwards, so refusing it leaves the read login in place.
        /// </summary>
        private static readonly string[] READ_PERMISSIONS = { "public_profile", "user_friends" };
        private static readonly string[] PUBLISH_PERMISSIONS = { "publish_actions" };
        private const string NOT_LOGGED_IN = "Not logged in to Facebook";

        public event VoidDelegate OnLoginSuccessEvent;
        public event ErrorDelegate OnLoginFailEvent;
        public event VoidDelegate OnLogoutEvent;
        public event VoidDelegate OnLoginWithPublishPermissionsSuccessEvent;
        public event ErrorDelegate OnLoginWithPublishPermissionsFailEvent;
        public event FacebookUserDelegate OnLocalUserLoadedSuccessEvent;
        public event ErrorDelegate OnLocalUserLoadFailEvent;
        public event FacebookUsersDelegate OnFriendsLoadedSuccessEvent;
        public event ErrorDelegate OnFriendsLoadFailEvent;
        public event FacebookUsersDelegate OnScoresLoadedSuccessEvent;
        public event ErrorDelegate OnScoresLoadFailEvent;
        public event VoidDelegate OnScoreSubmitSuccessEvent;
        public event ErrorDelegate OnScoreSubmitFailEvent;

        /// <summary>
        /// Set only by the publish-login callback and cleared by Logout; HasPublishPermissions also
        /// requires FB.IsLoggedIn, so a session that has ended reads as false even while this flag
        /// stays true.
        /// </summary>
        private bool hasPublishPermissions;

        /// <summary>
        /// The caches start empty rather than null, so ApplyScores, Logout and ClearScoreData can
        /// use them before anything has loaded.
        /// </summary>
        public FacebookUser CachedLocalUser { get; private set; } = new FacebookUser();
        public List<FacebookUser> CachedFriends { get; private set; } = new List<FacebookUser>();
        public List<FacebookUser> CachedLeaderboard { get; private set; } = new List<FacebookUser>();

        /// <summary>
        /// If the SDK is already initialized, OnInitialized runs right away inside Awake; otherwise
        /// FB.Init calls it later.
        /// </summary>
        protected virtual void Awake()
        {
            if (FB.IsInitialized)
            {
                OnInitialized();
            }
            else
            {
                FB.Init(OnInitialized);
            }
        }

        private void OnInitialized()
        {
            // A session kept from an earlier launch loads its user at once.
            if (FB.IsLoggedIn)
            {
                LoadMyInfo();
            }
        }

        public virtual void Login()
        {
            // After a failure nothing else is requested. After a success the three follow-up
            // requests run without waiting for one another, so their events may arrive in any
            // order.
            FB.LogInWithReadPermissions(READ_PERMISSIONS, result =>
            {
                if (Failed(result))
                {
                    DispatchOnLoginFailEvent(ErrorOf(result));
                    return;
                }
                DispatchOnLoginSuccessEvent();
                LoadMyInfo();
                LoadFriends();
                LoginWithPublishPermissions();
            });
        }

        public virtual void LoginWithPublishPermissions()
        {
            FB.LogInWithPublishPermissions(PUBLISH_PERMISSIONS, result =>
            {
                // Every answer overwrites the flag, so a cancelled or failed retry also clears a
                // permission that an earlier request granted.
                hasPublishPermissions = !Failed(result);
                if (hasPublishPermissions)
                {
                    DispatchOnLoginWithPublishPermissionsSuccessEvent();
                }
                else
                {
                    DispatchOnLoginWithPublishPermissionsFailEvent(result);
                }
            });
        }

        public virtual void Logout()
        {
            FB.LogOut();
            hasPublishPermissions = false;
            // The caches are reset before the logout event, so listeners see empty data. The
            // friends and leaderboard lists are cleared in place, which also empties any list a
            // listener kept from an earlier event.
            CachedLocalUser = new FacebookUser();
            CachedFriends.Clear();
            CachedLeaderboard.Clear();
            DispatchOnLogoutEvent();
        }

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        public bool HasPublishPermissions()
        {
            return IsLoggedIn() && hasPublishPermissions;
        }

        public void LoadMyInfo()
        {
            Request("/me?fields=id,name,gender,locale,birthday,location,picture", HttpMethod.GET, DispatchOnLocalUserLoadFailEvent, data =>
            {
                FacebookUser user = ReadUser(data);
                // The /me answer has no score, so the score is carried over from the previous
                // cached user, where ApplyScores may already have set it from the leaderboard.
                user.Score = CachedLocalUser.Score;
                user.Gender = Text(data, "gender");
                user.Locale = Text(data, "locale");
                user.Location = Text(Child(data, "location"), "name");
                DateTime birthDay;
                // Only a full date such as "12/24/1990" parses. A partial "12/24" or a missing
                // field, where Text gives null, leaves BirthDay at its default.
                if (DateTime.TryParseExact(Text(data, "birthday"), "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out birthDay))
                {
                    user.BirthDay = birthDay;
                }
                CachedLocalUser = user;
                DispatchOnLocalUserLoadedSuccessEvent(user);
            });
        }

        public void LoadFriends()
        {
            Request("/me/friends?fields=id,name,picture", HttpMethod.GET, DispatchOnFriendsLoadFailEvent, data =>
            {
                // The old list is replaced, and the last loaded leaderboard is applied again so
                // the new friend objects get their scores back.
                CachedFriends = ReadUsers(data);
                ApplyScores();
                DispatchOnFriendsLoadedSuccessEvent(CachedFriends);
            });
        }

        /// <summary>
        /// Reads the app's score board; friends and the local user take their scores from it.
        /// </summary>
        public void LoadScores()
        {
            Request("/app/scores?fields=score,user", HttpMethod.GET, DispatchOnScoresLoadFailEvent, data =>
            {
                var leaderboard = new List<FacebookUser>();
                foreach (IDictionary<string, object> entry in Entries(data))
                {
                    FacebookUser user = ReadUser(Child(entry, "user"));
                    object score;
                    // Convert.ToInt64 accepts whichever numeric type the JSON parser produced; an
                    // entry with no score counts as 0.
                    user.Score = entry.TryGetValue("score", out score) ? Convert.ToInt64(score) : 0;
                    leaderboard.Add(user);
                }
                CachedLeaderboard = leaderboard;
                ApplyScores();
                DispatchOnScoresLoadedSuccessEvent();
            });
        }

        /// <summary>
        /// Needs publish permissions; without them the submit fails at once.
        /// </summary>
        public void SubmitHighscore(long score)
        {
            if (!HasPublishPermissions())
            {
                DispatchOnScoreSubmitFailEvent("No publish permissions");
                return;
            }
            // The score is sent as a form field in its decimal text.
            var form = new Dictionary<string, string> { { "score", score.ToString() } };
            Request("/me/scores", HttpMethod.POST, DispatchOnScoreSubmitFailEvent, data => DispatchOnScoreSubmitSuccessEvent(), form);
        }

        public void ClearScoreData()
        {
            if (!HasPublishPermissions())
            {
                return;
            }
            // A failed clear is only logged and raises no event. A successful one zeroes the local
            // score and removes the local user's rows from the leaderboard; friends' scores are
            // left as they were.
            Request("/me/scores", HttpMethod.DELETE, error => Debug.LogWarning("Facebook scores not cleared: " + error), data =>
            {
                CachedLocalUser.Score = 0;
                CachedLeaderboard.RemoveAll(user => user.Id == CachedLocalUser.Id);
            });
        }

        /// <summary>
        /// Entries are matched by Id. For example, leaderboard [A:120, B:80], local user A and
        /// friends [B] give local 120 and B 80. Friends with no entry keep their earlier score, and
        /// if an Id appears twice the later entry wins.
        /// </summary>
        private void ApplyScores()
        {
            foreach (FacebookUser entry in CachedLeaderboard)
            {
                if (entry.Id == CachedLocalUser.Id)
                {
                    CachedLocalUser.Score = entry.Score;
                }
                FacebookUser friend = CachedFriends.Find(user => user.Id == entry.Id);
                if (friend != null)
                {
                    friend.Score = entry.Score;
                }
            }
        }

        private void Request(string query, HttpMethod method, Action<string> onFail, Action<IDictionary<string, object>> onSuccess, Dictionary<string, string> form = null)
        {
            // When not logged in, onFail runs synchronously, so a fail event can fire before the
            // calling method returns.
            if (!IsLoggedIn())
            {
                onFail(NOT_LOGGED_IN);
                return;
            }
            // The form is only passed for POST; GET and DELETE send null.
            FB.API(query, method, result =>
            {
                if (Failed(result))
                {
                    onFail(ErrorOf(result));
                }
                else
                {
                    onSuccess(result.ResultDictionary);
                }
            }, form);
        }

        private static bool Failed(IResult result)
        {
            // A null result, a cancel, and a non-empty error each count as a failure.
            return result == null || result.Cancelled || !string.IsNullOrEmpty(result.Error);
        }

        private static string ErrorOf(IResult result)
        {
            if (result == null)
            {
                return "No answer";
            }
            // This is only called for failed results, so a result with no error text must have
            // been cancelled.
            return string.IsNullOrEmpty(result.Error) ? "Cancelled" : result.Error;
        }

        private static IDictionary<string, object> Child(IDictionary<string, object> data, string key)
        {
            object value;
            // A null dictionary, a missing key, or a value of another type all give null instead
            // of throwing, which lets ReadUser chain picture → data → url without checks.
            return data != null && data.TryGetValue(key, out value) ? value as IDictionary<string, object> : null;
        }

        private static string Text(IDictionary<string, object> data, string key)
        {
            object value;
            return data != null && data.TryGetValue(key, out value) ? value as string : null;
        }

        private static IEnumerable<IDictionary<string, object>> Entries(IDictionary<string, object> data)
        {
            object list;
            // Graph list answers keep their items under "data". A missing or non-list value yields
            // nothing, and non-dictionary items are skipped, so a malformed answer gives an empty
            // list rather than an error.
            if (data == null || !data.TryGetValue("data", out list) || !(list is IEnumerable<object>))
            {
                yield break;
            }
            foreach (object entry in (IEnumerable<object>)list)
            {
                if (entry is IDictionary<string, object>)
                {
                    yield return (IDictionary<string, object>)entry;
                }
            }
        }

        private static FacebookUser ReadUser(IDictionary<string, object> data)
        {
            // Id and Name fall back to an empty string when absent; PictureUrl stays null when any
            // level of the picture data is missing.
            return new FacebookUser
            {
                Id = Text(data, "id") ?? string.Empty,
                Name = Text(data, "name") ?? string.Empty,
                PictureUrl = Text(Child(Child(data, "picture"), "data"), "url")
            };
        }

        private static List<FacebookUser> ReadUsers(IDictionary<string, object> data)
        {
            var users = new List<FacebookUser>();
            foreach (IDictionary<string, object> entry in Entries(data))
            {
                users.Add(ReadUser(entry));
            }
            return users;
        }

        /// <summary>
        /// Every event above is raised only through these methods, so overriding one changes how
        /// that event reaches listeners; each method checks for listeners first.
        /// </summary>
        protected virtual void DispatchOnLoginSuccessEvent() { if (OnLoginSuccessEvent != null) OnLoginSuccessEvent(); }
        protected virtual void DispatchOnLoginFailEvent(string error) { if (OnLoginFailEvent != null) OnLoginFailEvent(error); }
        protected virtual void DispatchOnLogoutEvent() { if (OnLogoutEvent != null) OnLogoutEvent(); }
        protected virtual void DispatchOnLoginWithPublishPermissionsSuccessEvent() { if (OnLoginWithPublishPermissionsSuccessEvent != null) OnLoginWithPublishPermissionsSuccessEvent(); }
        /// <summary>
        /// Unlike the other fail dispatchers, this one takes the raw login result and turns it into
        /// text with ErrorOf.
        /// </summary>
        protected virtual void DispatchOnLoginWithPublishPermissionsFailEvent(ILoginResult result) { if (OnLoginWithPublishPermissionsFailEvent != null) OnLoginWithPublishPermissionsFailEvent(ErrorOf(result)); }
        protected virtual void DispatchOnLocalUserLoadedSuccessEvent(FacebookUser user) { if (OnLocalUserLoadedSuccessEvent != null) OnLocalUserLoadedSuccessEvent(user); }
        protected virtual void DispatchOnLocalUserLoadFailEvent(string error) { if (OnLocalUserLoadFailEvent != null) OnLocalUserLoadFailEvent(error); }
        protected virtual void DispatchOnFriendsLoadedSuccessEvent(List<FacebookUser> friends) { if (OnFriendsLoadedSuccessEvent != null) OnFriendsLoadedSuccessEvent(friends); }
        protected virtual void DispatchOnFriendsLoadFailEvent(string error) { if (OnFriendsLoadFailEvent != null) OnFriendsLoadFailEvent(error); }
        /// <summary>
        /// Listeners receive the cached leaderboard list itself, so ClearScoreData and Logout later
        /// change the same list they hold.
        /// </summary>
        protected virtual void DispatchOnScoresLoadedSuccessEvent() { if (OnScoresLoadedSuccessEvent != null) OnScoresLoadedSuccessEvent(CachedLeaderboard); }
        protected virtual void DispatchOnScoresLoadFailEvent(string error) { if (OnScoresLoadFailEvent != null) OnScoresLoadFailEvent(error); }
        protected virtual void DispatchOnScoreSubmitSuccessEvent() { if (OnScoreSubmitSuccessEvent != null) OnScoreSubmitSuccessEvent(); }
        protected virtual void DispatchOnScoreSubmitFailEvent(string error) { if (OnScoreSubmitFailEvent != null) OnScoreSubmitFailEvent(error); }
    }
}
