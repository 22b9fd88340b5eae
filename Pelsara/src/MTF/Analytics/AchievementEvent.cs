/*
 * Builds an "achievement" analytics event from an AchievmentType member and a free-text name, then
 * hands it to SendInternal through the static Send helper.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class AchievementEvent : AnalyticsEvent
    {
    
        /// <summary>
        /// Member names are lower_snake_case and spelled as declared; the enum value itself, not a
        /// string, is what gets passed to AddParam.
        /// </summary>
        public enum AchievmentType {
            level_up,
            career_objective,
            career_completed, 
            daily_challenge,
            moment_unlocked,
            moment_page_unlocked
        }

        public AchievementEvent(
            AchievmentType achievmentType,
            string achievmentName
        ) : base("achievement")
        {
            AddParam("achievmentType", achievmentType);
            AddParam("achievmentName", achievmentName);
        }
        public static void Send(
            AchievmentType achievmentType,
            string achievmentName
        ) {
            AchievementEvent achievement = new AchievementEvent(
                achievmentType,
                achievmentName
            );
            achievement.SendInternal();
        }
    }
}
