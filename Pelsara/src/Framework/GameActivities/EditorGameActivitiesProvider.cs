/*
 * Implements IGameActivitiesProvider without any platform service, and GameActivitiesService
 * creates it in editor builds. It always reports being logged in, has an empty leaderboard ID,
 * does nothing when asked to show leaderboards or achievements, and reports false for every score
 * submission and achievement report. Login results and callbacks go through
 * ActionExtensions.Dispatch. Every SubmitScore overload funnels into the three-argument one.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.GameActivities
{
    public class EditorGameActivitiesProvider : IGameActivitiesProvider
    {
        public EditorGameActivitiesProvider()
        {

        }

        public event System.Action<bool> OnLoginEvent;

        public bool IsLoggedIn { get { return true; } }

        /// <summary>
        /// Empty, so the SubmitScore overloads without an ID pass an empty leaderboard ID down.
        /// </summary>
        public string LeaderboardID { get { return string.Empty; } }

        public void Login()
        {
            ActionExtensions.Dispatch(OnLoginEvent, true);
        }

        public void Login(Action<bool> callback)
        {
            ActionExtensions.Dispatch(callback, true);
            ActionExtensions.Dispatch(OnLoginEvent, true);
        }

        public void ShowLeaderboard(string leaderboardID = "")
        {

        }

        public void ShowAchievements()
        {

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
            // The score is not stored anywhere, so the callback is given false.
            ActionExtensions.Dispatch(callback, false);
        }

        public void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Progress is treated as a fraction: 0.5 logs as 50%, and the int cast truncates, so
            // 0.999 logs as 99%.
            Debug.Log("Achievement progress: " + achievementID + " " + (int)(progress * 100) + "%");
            ActionExtensions.Dispatch(callback, false);
        }

        public void ReportAchievementProgress(string achievementID, double progress)
        {
            ReportAchievementProgress(achievementID, progress, null);
        }
    }
}
