/*
 * Shows two tapped dialog steps once the DoodlePop minigame intro has finished. It then hides the
 * dialog and marks the DoodlePop tutorial complete inside the coroutine itself.
 */
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.Minigames.DoodlePop.UI;
using Pelsara.MTF.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    /// <summary>
    /// RequireComponent ensures the DoodlePopWindow that PlayEnumerator fetches with GetComponent
    /// is on the same object.
    /// </summary>
    [RequireComponent( typeof( DoodlePopWindow ) )]
    public class DoodlePopTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID
        {
            get { return TutorialID.DoodlePop; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            DoodlePopWindow doodlePopWindow = GetComponent<DoodlePopWindow>();

            while( doodlePopWindow.IsGameIntroRunning )
            {
                yield return null;
            }

            yield return ShowDialog( LocalizationKeys.OnboardingDoodlePopStep1 );
            yield return ShowDialog( LocalizationKeys.OnboardingDoodlePopStep2 );

            SpeechDialogOverlay.Instance.Hide();

            TutorialID.SetComplete();
        }

        /// <summary>
        /// Shows one localized key at the bottom with a smiling image and waits for a tap, so steps
        /// run strictly one after another.
        /// </summary>
        private IEnumerator ShowDialog( LocalizationKey localizationKey )
        {
            SpeechDialogOverlay.Instance.Show( localizationKey.Localized, SpeechDialogLocation.Bottom,
                SpeechDialogImage.Smile );

            yield return SpeechDialogOverlay.Instance.WaitForTap();
        }
    }
}
