using System;

namespace Pelsara.Framework.GameActivities
{
    public partial class AndroidGameActivitiesProvider
    {
        /// <summary>
        /// Progress is a fraction, as for the editor provider; Play Games takes it in percent.
        /// </summary>
        public void ReportAchievementProgress(string achievementID, double progress, Action<bool> callback)
        {
#if UNITY_ANDROID
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementID, progress * 100, callback);
#endif
        }
    }
}
