// Stand-in for the Google Play Games plugin's GooglePlayGames.PlayGamesPlatform (sign-in service: not rebuilt): it
// answers as a device with no Google account signed in would: sign-in fails, reports fail, no Play Games screen opens.
// Only a test's own call to SetAuthenticatedForTest signs an account in (or out); saved games and achievement
// progress are then kept.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        PlayGamesClientConfiguration configuration;
        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();
        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance.configuration = configuration;
        public static PlayGamesPlatform Activate() => Instance;

        public bool IsAuthenticated() => localUser.authenticated;

        // Test hook only: signs an account in or out, as no sign-in flow on this device can.
        public static void SetAuthenticatedForTest(bool authenticated) => Instance.localUser.authenticated = authenticated;

        public void ShowLeaderboardUI() => ShowLeaderboardUI(null);
        public void ShowLeaderboardUI(string leaderboardId) => RefuseUnauthenticated("ShowLeaderboardUI");
        public void ShowAchievementsUI() => RefuseUnauthenticated("ShowAchievementsUI");

        public void ReportScore(long score, string leaderboardId, Action<bool> callback) => callback?.Invoke(false);
        // Achievement progress in percent, kept by id while an account is signed in.
        public readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (IsAuthenticated()) achievementProgress[achievementId] = progress;
            callback?.Invoke(IsAuthenticated());
        }

        void RefuseUnauthenticated(string call) => Debug.LogError(call + " can only be called after authentication.");
    }

    public class PlayGamesLocalUser
    {
        public bool authenticated { get; internal set; }

        // No account on the device: the sign-in flow ends unauthenticated.
        public void Authenticate(Action<bool> callback)
        {
            authenticated = false;
            callback?.Invoke(false);
        }
    }
}
