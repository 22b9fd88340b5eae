/*
 * Writes a minigame's score, coins and high score into their three texts as plain numbers.
 */
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Minigames
{
    /// <summary>
    /// The score, coin and high score texts of a minigame window.
    /// </summary>
    public class MinigameScoreGUI : MonoBehaviour
    {
        /// <summary>
        /// Each update overwrites its text with the integer's decimal form, for example 1500
        /// becomes "1500".
        /// </summary>
        [SerializeField] private StyledText scoreText;
        [SerializeField] private StyledText coinsText;
        [SerializeField] private StyledText highScoreText;

        public void UpdateScore(int score)
        {
            scoreText.Text = score.ToString();
        }

        public void UpdateCoins(int coins)
        {
            coinsText.Text = coins.ToString();
        }

        public void UpdateHighScore(int highScore)
        {
            highScoreText.Text = highScore.ToString();
        }
    }
}
