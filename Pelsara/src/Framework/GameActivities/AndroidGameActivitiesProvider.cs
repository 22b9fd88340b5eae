#if UNITY_ANDROID 
using GooglePlayGames;
#endif
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace Pelsara.Framework.GameActivities
{
    public partial class AndroidGameActivitiesProvider : IGameActivitiesProvider
    {
        private GameActivitiesConfig configuration;

        public AndroidGameActivitiesProvider(GameActivitiesConfig targetConfiguration)
        {
            configuration = targetConfiguration;
            PlayGamesClientConfiguration googleConfig;
#if UNITY_ANDROID 
            if (configuration.EnableCloudSaving)
            {
                googleConfig = new PlayGamesClientConfiguration.Builder()
                    .EnableSavedGames()
                    .Build();
            }
            else 
#endif
            {
                googleConfig = new PlayGamesClientConfiguration.Builder()
                    .Build();
            }
#if UNITY_ANDROID 
            PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
            PlayGamesPlatform.InitializeInstance(googleConfig);
            PlayGamesPlatform.Activate();
#endif
        }

        #region IGameActivitiesProvider implementation

        public event System.Action<bool> OnLoginEvent;

        public bool IsLoggedIn
        {
            get
            {
                return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
            }
        }

        public string LeaderboardID
        {
            get
            {
                return configuration.LeaderboardID;
            }
        }

        public void Login(Action<bool> targetCallback = null)
        {
            if (targetCallback != null)
            {
                LoginCallback += targetCallback;
            }
            GooglePlayGames.PlayGamesPlatform.Instance.localUser.Authenticate(OnAuthentication);
        }

        public void ShowLeaderboard(string leaderboardID = "")
        {
            if (!IsLoggedIn)
            {
                Login(loggedIn =>
                    {
                        if (loggedIn)
                        {
                            ShowLeaderboard(leaderboardID);
                        }
                    });
                return;
            }
#if UNITY_ANDROID
            if (!string.IsNullOrEmpty(leaderboardID))
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
            }
            else
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
            }
#endif
        }

        public void ShowAchievements()
        {
            if (!IsLoggedIn)
            {
                Login(loggedIn =>
                    {
                        if (loggedIn)
                        {
                            ShowAchievements();
                        }
                    });
                return;
            }
#if UNITY_ANDROID
            GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
#endif
        }

        public void SubmitScore(long score)
        {
            SubmitScore(LeaderboardID, score);
        }

        public void SubmitScore(long score, Action<bool> callback)
        {
            SubmitScore(LeaderboardID, score, callback);
        }

        public void SubmitScore(string leaderboardID, long score)
        {
            SubmitScore(leaderboardID, score, null);
        }

        public void SubmitScore(string leaderboardID, long score, Action<bool> callback)
        {
#if UNITY_ANDROID
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, callback);
#endif
        }

        public void ReportAchievementProgress(string achievementID, double progress)
        {
            ReportAchievementProgress(achievementID, progress, null);
        }

        #endregion
        
        #region Login callbacks

        private event Action<bool> LoginCallback;

        private void OnAuthentication(bool valid)
        {
            if (LoginCallback != null)
            {
                LoginCallback(valid);
                LoginCallback = null;
            }
            if (OnLoginEvent != null)
            {
                OnLoginEvent(valid);
            }
        }
        #endregion

    }
}
