/*
 * Holds a progress bar's GUI, text and background image. It exposes the first two read-only and
 * lets callers recolor the background.
 */
namespace Pelsara.MTF.UI
{
    using Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private ProgressBarGUI progressBarGUI;
        [SerializeField] private StyledText progressText;
        [SerializeField] private Image backgroundImage;

        public ProgressBarGUI ProgressBarGUI => progressBarGUI;

        public StyledText ProgressText => progressText;

        public void SetBackgroundColor(Color backgroundColor)
        {
            // The call is ignored when no background image is assigned.
            if (backgroundImage == null)
            {
                return;
            }

            backgroundImage.color = backgroundColor;
        }
    }
}
