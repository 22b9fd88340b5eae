/*
 * Runs a short planet-hop onboarding: sends the welcome event, shows a top dialog, waits for a
 * click in the planet-hop window, hides the dialog and marks the tutorial complete.
 */
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Minigames.PlanetHop.UI;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class PlanetHopTutorial : TutorialBehaviour
    {
        [SerializeField] private PlanetHopWindow planetHopWindow;

        protected override TutorialID TutorialID { get { return TutorialID.PlanetHop; } }

        protected override IEnumerator PlayEnumerator()
        {
            PlanetHopWelcomeEvent.Send();

            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingPlanetHopTapToJump.Localized,
                    SpeechDialogLocation.Top,
                    SpeechDialogImage.Smile);

            yield return planetHopWindow.WaitForClick();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();

            // Completion is marked here after the click, not in an OnWindowHide override.
            TutorialID.SetComplete();
        }
    }
}
