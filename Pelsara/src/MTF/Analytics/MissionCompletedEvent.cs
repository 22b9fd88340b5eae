/*
 * Reports a "missionCompleted" event with thirty-five values. Shared mission data comes first: the
 * tutorial flag, ID, name, high score, intermediate and final score and level, the ad-shown and
 * ad-clicked flags, the placement and the daily-mission completion. Game-specific counters follow,
 * such as lines, gems, tile columns, stars, jumps, shots, baskets, coins and stacks. Send passes
 * every argument through the constructor to AddParam in declaration order. Every counter is added
 * unconditionally, so a mission that does not use a counter still sends whatever value the caller
 * passes for it.
 */
using System;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class MissionCompletedEvent : AnalyticsEvent
    {

        /// <summary>
        /// There are twenty-nine int parameters, so a misplaced argument compiles silently; because
        /// Send forwards positionally, this constructor and Send must keep an identical parameter
        /// order.
        /// </summary>
        public MissionCompletedEvent(
            Boolean isTutorial,
            string missionID,
            string missionName,
            int highscore,
            int intermediateScore,
            int finalScore,
            int intermediateLevelReached,
            int finalLevelReached,
            Boolean adShow,
            Boolean adClick,
            string adPlacement,
            int dailyMissionCompletion,
            int lines,
            int levels,
            int yellowGems,
            int blueGems,
            int greenGems,
            int purpleGems,
            int orangeGems,
            int tilesColumnOne,
            int tilesColumnTwo,
            int tilesColumnThree,
            int tilesColumnFour,
            int stars,
            int jumps,
            int blackHoleSunJumps,
            int characterFound,
            int bonusSeconds,
            int shots,
            int overtimeShots,
            int baskets,
            int perfectBaskets,
            int floatingCoins,
            int perfectStacks,
            int lastLayerSize
        ) : base("missionCompleted") {
            AddParam("isTutorial", isTutorial);
            AddParam("missionID", missionID);
            AddParam("missionName", missionName);
            // highscore, intermediateScore and finalScore are independent inputs that are never
            // compared; a final score of 1200 against a high score of 1000 is sent as given and
            // nothing is updated.
            AddParam("highscore", highscore);
            AddParam("intermediateScore", intermediateScore);
            AddParam("finalScore", finalScore);
            AddParam("intermediateLevelReached", intermediateLevelReached);
            AddParam("finalLevelReached", finalLevelReached);
            // adShow and adClick are separate flags with no check linking them, and adPlacement is
            // sent whatever their values are.
            AddParam("adShow", adShow);
            AddParam("adClick", adClick);
            AddParam("adPlacement", adPlacement);
            AddParam("dailyMissionCompletion", dailyMissionCompletion);
            AddParam("lines", lines);
            AddParam("levels", levels);
            // The gem colours are five separate counters rather than a total; no sum such as
            // 3+2+0+1+4 = 10 is added here.
            AddParam("yellowGems", yellowGems);
            AddParam("blueGems", blueGems);
            AddParam("greenGems", greenGems);
            AddParam("purpleGems", purpleGems);
            AddParam("orangeGems", orangeGems);
            // The four tile-column counters follow the same pattern, with one key per column.
            AddParam("tilesColumnOne", tilesColumnOne);
            AddParam("tilesColumnTwo", tilesColumnTwo);
            AddParam("tilesColumnThree", tilesColumnThree);
            AddParam("tilesColumnFour", tilesColumnFour);
            AddParam("stars", stars);
            AddParam("jumps", jumps);
            AddParam("blackHoleSunJumps", blackHoleSunJumps);
            AddParam("characterFound", characterFound);
            AddParam("bonusSeconds", bonusSeconds);
            // overtimeShots and perfectBaskets are sent alongside shots and baskets and are not
            // subtracted from them.
            AddParam("shots", shots);
            AddParam("overtimeShots", overtimeShots);
            AddParam("baskets", baskets);
            AddParam("perfectBaskets", perfectBaskets);
            AddParam("floatingCoins", floatingCoins);
            AddParam("perfectStacks", perfectStacks);
            AddParam("lastLayerSize", lastLayerSize);
        }

        public static void Send(
            Boolean isTutorial,
            string missionID,
            string missionName,
            int highscore,
            int intermediateScore,
            int finalScore,
            int intermediateLevelReached,
            int finalLevelReached,
            Boolean adShow,
            Boolean adClick,
            string adPlacement,
            int dailyMissionCompletion,
            int lines,
            int levels,
            int yellowGems,
            int blueGems,
            int greenGems,
            int purpleGems,
            int orangeGems,
            int tilesColumnOne,
            int tilesColumnTwo,
            int tilesColumnThree,
            int tilesColumnFour,
            int stars,
            int jumps,
            int blackHoleSunJumps,
            int characterFound,
            int bonusSeconds,
            int shots,
            int overtimeShots,
            int baskets,
            int perfectBaskets,
            int floatingCoins,
            int perfectStacks,
            int lastLayerSize
        ) {
            MissionCompletedEvent missionCompleted = new MissionCompletedEvent(
                isTutorial,
                missionID,
                missionName,
                highscore,
                intermediateScore,
                finalScore,
                intermediateLevelReached,
                finalLevelReached,
                adShow,
                adClick,
                adPlacement,
                dailyMissionCompletion,
                lines,
                levels,
                yellowGems,
                blueGems,
                greenGems,
                purpleGems,
                orangeGems,
                tilesColumnOne,
                tilesColumnTwo,
                tilesColumnThree,
                tilesColumnFour,
                stars,
                jumps,
                blackHoleSunJumps,
                characterFound,
                bonusSeconds,
                shots,
                overtimeShots,
                baskets,
                perfectBaskets,
                floatingCoins,
                perfectStacks,
                lastLayerSize
            );
            // The instance is dispatched immediately and is not kept afterwards.
            missionCompleted.SendInternal();
        }
    }
}
