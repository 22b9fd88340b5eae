/*
 * Introduces careers in the careers window and waits until the player picks one by tapping study.
 * PlayEnumerator shows two dialogs, the second naming the active pet and the career path the
 * window displays. It then points at the study button and polls each frame until the career path
 * service has a current career path. After hiding the overlays it shows one more dialog, opens the
 * back button window and points at it. Closing the window sends the close event, marks the Career
 * tutorial complete and sends the completion event. No navigation rule is set here.
 */
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.CareerProgress;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class CareerTutorial : TutorialBehaviour
    {
        [SerializeField]
        private CareersWindow careersWindow;

        [SerializeField]
        private GenericButtonSubprefab studyButton;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.Career; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            yield return new WaitForSeconds( 2 );

            CareerWelcomeEvent.Send();

            SpeechDialogOverlay.Instance.Show( LocalizationKeys.OnboardingCareerTamagotchiHaveCareers,
                SpeechDialogLocation.Top, SpeechDialogImage.Smile );

            yield return SpeechDialogOverlay.Instance.WaitForTap();

            // The second dialog fills its two format slots with the pet's display name and the
            // displayed career path's display name. It does not wait for a tap; it shows after a
            // fixed one second delay.
            SpeechDialogOverlay.Instance.Show(
                LocalizationKeys.OnboardingCareerThisTamagotchiWantsToBeThat.FormatLocalized(
                    ActiveTamagotchi.Instance.TamagotchiID.DisplayName, careersWindow.DisplayingCareerPath.DisplayName ),
                SpeechDialogLocation.Top, SpeechDialogImage.Smile );

            yield return new WaitForSeconds( 1 );

            HandOverlay.Instance.PointAt( studyButton, HandAnimation.Click );

            // Any non-null current career path ends the wait, whichever way it was set.
            while( Services.CareerPathService.CurrentCareerPath == null )
            {
                yield return null;
            }

            CareerStudyEvent.Send();

            SpeechDialogOverlay.Instance.Hide();
            HandOverlay.Instance.Hide();

            yield return new WaitForSeconds( 1 );

            SpeechDialogOverlay.Instance.Show( LocalizationKeys.OnboardingCareerCompleteObjectives.FormatLocalized(
                careersWindow.DisplayingCareerPath.DisplayName ), SpeechDialogLocation.Middle, SpeechDialogImage.Smile );

            yield return new WaitForSeconds( 1 );

            // The back button window is opened here so the hand has a button to point at.
            WindowID.DefaultBackButton.Window.Open();
            HandOverlay.Instance.PointAt( DefaultBackButton.Instance.GetButtonTransform(), HandAnimation.Click );
        }

        protected override void OnWindowHide()
        {
            CareerCloseEvent.Send();

            // Completion is marked between the two analytics events, so the close event comes
            // first and the complete event last.
            TutorialID.SetComplete();

            CareerCompleteEvent.Send();
        }
    }
}
