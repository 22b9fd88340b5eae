/*
 * Sends a welcome analytics event, then shows one top speech dialog about tapping notes and waits
 * for a tap. It then hides the dialog and marks the band practice tutorial complete, all inside
 * the coroutine.
 */
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Activities;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BandPracticeTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID => TutorialID.BandPractice;

        protected override IEnumerator PlayEnumerator()
        {
            //Analytics
            BandPracticeWelcomeEvent.Send();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingPianoTilesTapNotes.Localized,
                SpeechDialogLocation.Top);

            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();

            // Completion is set inside the coroutine, so it happens only after the player has
            // tapped the dialog.
            TutorialID.SetComplete();
        }
    }
}
