using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Evolution
{
    /// <summary>
    /// A level badge with the XP bar toward the next level.
    /// </summary>
    public class ExperienceMeterGUI : MonoBehaviour
    {
        [SerializeField]
        private StyledText levelText = null;
        [SerializeField]
        private ProgressBarGUI xpProgressBar = null;

        /// <summary>
        /// Shows the given level (index 0 is level 1) and XP share instead of the player's.
        /// </summary>
        public void SetManualLevelAndXP(int levelIndex, float xpProgress)
        {
            levelText.Text = (levelIndex + 1).ToString();
            xpProgressBar.Value = xpProgress;
        }
    }
}
