/*
 * Reports a "missionStarted" event with the tutorial flag, mission ID and name, current high score
 * and daily-mission completion; these are the same five keys that open the missionCompleted event.
 */
using System;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class MissionStartedEvent : AnalyticsEvent
    {

        /// <summary>
        /// The key strings here match the first five in MissionCompletedEvent, so renaming one in
        /// only one class makes the two events disagree.
        /// </summary>
        public MissionStartedEvent(
            Boolean isTutorial,
            string missionID,
            string missionName,
            int highscore,
            int dailyMissionCompletion
        ) : base("missionStarted") {
            AddParam("isTutorial", isTutorial);
            AddParam("missionID", missionID);
            AddParam("missionName", missionName);
            AddParam("highscore", highscore);
            AddParam("dailyMissionCompletion", dailyMissionCompletion);
        }

        public static void Send(
            Boolean isTutorial,
            string missionID,
            string missionName,
            int highscore,
            int dailyMissionCompletion
        ) {
            MissionStartedEvent missionStarted = new MissionStartedEvent(
                isTutorial,
                missionID,
                missionName,
                highscore,
                dailyMissionCompletion
            );
            missionStarted.SendInternal();
        }
    }
}
