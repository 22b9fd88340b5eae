/*
 * Gathers the counters of a run through the Increase methods and one Set method, then reports them
 * with the start and completion analytics events. Both events also carry the daily challenge
 * progress for this minigame. No method resets the counters, so an instance holds the totals of
 * everything counted since it was made.
 */
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Minigames
{
    /// <summary>
    /// The counters of one minigame run, sent with the mission events; a game counts only its own.
    /// </summary>
    public class AnalyticsMission
    {
        /// <summary>
        /// Every counter starts at zero, so a game that never calls a method sends zero for that
        /// counter.
        /// </summary>
        private int lines, levels, yellowGems, blueGems, greenGems, purpleGems, orangeGems;
        private int tilesColumnOne, tilesColumnTwo, tilesColumnThree, tilesColumnFour;
        private int stars, jumps, blackHoleSunJumps, charactersFound, bonusSeconds, perfectStacks, lastPlatformSizePercentage;

        /// <summary>
        /// Each Increase method adds to its counter rather than setting it: a call with 3 followed
        /// by a call with 2 gives 5, and a negative value subtracts.
        /// </summary>
        public void IncreaseLinesClearedCount(int value) { lines += value; }
        public void IncreaseLevelsReachedCount(int value) { levels += value; }
        public void IncreaseYellowGemsCount(int value) { yellowGems += value; }
        public void IncreaseBlueGemsCount(int value) { blueGems += value; }
        public void IncreaseGreenGemsCount(int value) { greenGems += value; }
        public void IncreasePurpleGemsCount(int value) { purpleGems += value; }
        public void IncreaseOrangeGemsCount(int value) { orangeGems += value; }
        public void IncreaseTilesColumnOneCount(int value) { tilesColumnOne += value; }
        public void IncreaseTilesColumnTwoCount(int value) { tilesColumnTwo += value; }
        public void IncreaseTilesColumnThreeCount(int value) { tilesColumnThree += value; }
        public void IncreaseTilesColumnFourCount(int value) { tilesColumnFour += value; }
        public void IncreaseStarCount(int value) { stars += value; }
        public void IncreaseJumpCount(int value) { jumps += value; }
        public void IncreaseBlackHoleSunJumpCount(int value) { blackHoleSunJumps += value; }
        public void IncreaseCharactersFoundCount(int value) { charactersFound += value; }
        public void IncreaseBonusSecondsCount(int value) { bonusSeconds += value; }
        public void IncreasePerfectStackCount(int value) { perfectStacks += value; }
        /// <summary>
        /// Unlike the others, this method overwrites its value, so only the last value given is
        /// sent.
        /// </summary>
        public void SetLastPlatformSizePecentage(int value) { lastPlatformSizePercentage = value; }

        public void SendStarted(bool isTutorial, MinigameID minigameID, int highScore)
        {
            MissionStartedEvent.Send(isTutorial, minigameID.EnumItemGuid, minigameID.Name, highScore, DailyMissionCompletion(minigameID));
        }

        /// <summary>
        /// The intermediate values are those of the first end, before a continue; no basketball counters exist.
        /// </summary>
        public void SendCompleted(bool isTutorial, MinigameID minigameID, int highScore, int intermediateScore, int finalScore,
            int intermediateLevel, int finalLevel)
        {
            // The argument order must match the parameters of MissionCompletedEvent.Send. The two
            // false flags, the empty string and the five zeros fill fields that this class does
            // not track.
            MissionCompletedEvent.Send(isTutorial, minigameID.EnumItemGuid, minigameID.Name, highScore, intermediateScore, finalScore,
                intermediateLevel, finalLevel, false, false, string.Empty, DailyMissionCompletion(minigameID),
                lines, levels, yellowGems, blueGems, greenGems, purpleGems, orangeGems,
                tilesColumnOne, tilesColumnTwo, tilesColumnThree, tilesColumnFour, stars, jumps, blackHoleSunJumps,
                charactersFound, bonusSeconds, 0, 0, 0, 0, 0, perfectStacks, lastPlatformSizePercentage);
        }

        /// <summary>
        /// The daily challenge's progress in percent when it is this minigame's, else zero.
        /// </summary>
        private static int DailyMissionCompletion(MinigameID minigameID)
        {
            DailyChallengeData daily = PlayerData.DailyChallengeData;
            // The checks run in order, so each member is read only after its owner has been found
            // to be non-null.
            if (daily == null || daily.CurrentObjective == null || daily.CurrentObjective.MinigameID != minigameID)
                return 0;
            // The progress is scaled by 100 and rounded to a whole percent: 0.456 gives 46, and
            // 0.125 gives 12 because Mathf.RoundToInt rounds halves to even.
            return Mathf.RoundToInt(daily.CurrentProgress * 100f);
        }
    }
}
