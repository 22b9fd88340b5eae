/*
 * Reports a "gameStarted" event that carries daily-mission state and six need values labelled as
 * last-pause values. Thirteen values flow from Send through the constructor to AddParam in the
 * same order: the new-mission flag, then the mission's game, name, objective, completion and
 * streak, then the six floats, and finally the count of available moments.
 */
using System;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class GameStartedEvent : AnalyticsEvent
    {
       
        /// <summary>
        /// Parameter order matters here: the runs of int and float parameters mean that swapped
        /// arguments of the same type still compile without error.
        /// </summary>
        public GameStartedEvent(
            Boolean newDailyMission,
            string dailyMissionGame,
            string dailyMissionName,
            int dailyMissionObjective,
            int dailyMissionCompletion,
            int dailyMissionStreak,
            float dirtyLastPauseValue,
            float happinessLastPauseValue,
            float hungerLastPauseValue,
            float hygieneLastPauseValue,
            float sleepinessLastPauseValue,
            float urgencyLastPauseValue,
            int momentsAvailable
        ) : base("gameStarted")
        {
            AddParam("newDailyMission", newDailyMission);
            AddParam("dailyMissionGame", dailyMissionGame);
            AddParam("dailyMissionName", dailyMissionName);
            // Objective and completion are separate integers and no progress ratio is computed; an
            // objective of 10 with completion 4 is sent as 10 and 4, not as 40%.
            AddParam("dailyMissionObjective", dailyMissionObjective);
            AddParam("dailyMissionCompletion", dailyMissionCompletion);
            AddParam("dailyMissionStreak", dailyMissionStreak);
            // The six need values are sent as raw floats, with no clamping or rescaling in this
            // class.
            AddParam("dirtyLastPauseValue", dirtyLastPauseValue);
            AddParam("happinessLastPauseValue", happinessLastPauseValue);
            AddParam("hungerLastPauseValue", hungerLastPauseValue);
            AddParam("hygieneLastPauseValue", hygieneLastPauseValue);
            AddParam("sleepinessLastPauseValue", sleepinessLastPauseValue);
            AddParam("urgencyLastPauseValue", urgencyLastPauseValue);
            // momentsAvailable is an integer count supplied by the caller; nothing here checks it
            // against any limit.
            AddParam("momentsAvailable", momentsAvailable);
        }
        public static void Send(
            Boolean newDailyMission,
            string dailyMissionGame,
            string dailyMissionName,
            int dailyMissionObjective,
            int dailyMissionCompletion,
            int dailyMissionStreak,
            float dirtyLastPauseValue,
            float happinessLastPauseValue,
            float hungerLastPauseValue,
            float hygieneLastPauseValue,
            float sleepinessLastPauseValue,
            float urgencyLastPauseValue,
            int momentsAvailable
        ) {
            GameStartedEvent gameStartedEvent = new GameStartedEvent(
                newDailyMission,
                dailyMissionGame,
                dailyMissionName,
                dailyMissionObjective,
                dailyMissionCompletion,
                dailyMissionStreak,
                dirtyLastPauseValue,
                happinessLastPauseValue,
                hungerLastPauseValue,
                hygieneLastPauseValue,
                sleepinessLastPauseValue,
                urgencyLastPauseValue,
                momentsAvailable
            );
            gameStartedEvent.SendInternal();
        }
    }
}
