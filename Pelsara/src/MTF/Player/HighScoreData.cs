using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.MTF.Minigames;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The best score of each minigame; a minigame never played reads as zero.
    /// </summary>
    [Serializable]
    public class HighScoreData
    {
        [SerializeField] private Dictionary<MinigameID, int> highScores = new Dictionary<MinigameID, int>();

        public int GetHighScore(MinigameID minigameID)
        {
            int highScore;
            return highScores.TryGetValue(minigameID, out highScore) ? highScore : 0;
        }

        /// <summary>
        /// Returns true when the score beats the high score, which it then replaces.
        /// </summary>
        public bool ReportScore(MinigameID minigameID, int score)
        {
            if (score <= GetHighScore(minigameID))
                return false;

            highScores[minigameID] = score;
            Services.SaveFileService.SetDirty();
            return true;
        }
    }
}
