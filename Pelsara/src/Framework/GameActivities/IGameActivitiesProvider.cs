/*
 * Contract for a platform game service. It covers login, with an optional bool callback and
 * OnLoginEvent, and showing leaderboards and achievements. It also submits scores with or without
 * a leaderboard ID and reports achievement progress; the callback overloads receive a bool result.
 */
using System;

namespace Pelsara.Framework.GameActivities {
  public interface IGameActivitiesProvider {
    bool IsLoggedIn{get;}
    void Login(Action<bool> callback = null);
    string LeaderboardID {
      get;
    }
    void ShowLeaderboard(string leaderboardID = "");
    void ShowAchievements();
    void SubmitScore (long score);
		void SubmitScore (long score, Action<bool> callback);
		void SubmitScore (string leaderboardID, long score);
		void SubmitScore (string leaderboardID, long score, Action<bool> callback);
    void ReportAchievementProgress (string achievementID, double progress);
		void ReportAchievementProgress (string achievementID, double progress, Action<bool> callback);
    event Action<bool> OnLoginEvent;
  }
}
