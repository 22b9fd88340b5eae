/*
 * Plays three top-positioned speech dialogs in order, each dismissed by a tap, then hides the
 * overlay and marks the basketball tutorial complete. No navigation rule or window-hide handling
 * is overridden here.
 */
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Minigames;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BasketballTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID => TutorialID.Basketball;

        protected override IEnumerator PlayEnumerator()
        {

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingBasketballShootBalls.Localized,
                SpeechDialogLocation.Top);

            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingBasketballScoreRingless.Localized,
                SpeechDialogLocation.Top);

            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

            // Only this last dialog passes an image, BigSmile; the first two pass no image
            // argument.
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingBasketballReady.Localized,
                SpeechDialogLocation.Top,
                SpeechDialogImage.BigSmile);

            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();

            // Completion is recorded only after all three taps; if the coroutine is stopped before
            // then, the tutorial stays incomplete.
            TutorialID.SetComplete();
        }
    }
}
