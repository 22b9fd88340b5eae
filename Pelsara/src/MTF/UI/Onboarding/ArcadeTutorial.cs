/*
 * Runs the arcade onboarding as a coroutine. It fills Sleepiness, locks the back button and the
 * interaction GUIs, and sends a welcome analytics event. Two speech dialogs each wait for a tap,
 * then a third dialog and the hand pointer steer the player to the PlanetHop minigame. While it
 * runs, only the PlanetHop window can be opened, and hiding the window marks the tutorial
 * complete.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Minigames;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Arcade;
using Pelsara.MTF.UI.DefaultWindows;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class ArcadeTutorial : TutorialBehaviour
    {
        /// <summary>
        /// Supplies both the interaction lock and the PlanetHop transform the hand points at, so it
        /// must be assigned in the inspector.
        /// </summary>
        [SerializeField]
        private InteractionGUIs interactionGUIs;

        protected override TutorialID TutorialID => TutorialID.Arcade;

        protected override IEnumerator PlayEnumerator()
        {
            var backButton = SingletonBehaviour<DefaultBackButton>.Instance;

            StatType.Sleepiness.SetValue(1f);

            // Both are disabled so the highlighted minigame is the only way forward; nothing in
            // this class turns them back on.
            backButton.SetInteractible(false);
            interactionGUIs.SetInteractible(false);

            //Analytics
            ArcadeWelcomeEvent.Send();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(Localizations.LocalizationKeys.OnboardingArcadePlayToEarn, SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(Localizations.LocalizationKeys.OnboardingArcadePlayCostsEnergy, SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

            // This third dialog has no WaitForTap, so the coroutine ends here and the dialog and
            // hand stay up until the player acts.
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(Localizations.LocalizationKeys.OnboardingArcadePlayPlanetHop, SpeechDialogLocation.Bottom, SpeechDialogImage.BigSmile);

            SingletonBehaviour<HandOverlay>.Instance.PointAt(interactionGUIs.GetMinigameTransform(MinigameID.PlanetHop), HandAnimation.Click, 0f, 150f);
        }

        protected override void OnWindowHide()
        {
            TutorialID.SetComplete();
        }

        /// <summary>
        /// Any navigation request other than PlanetHop returns false while this tutorial is active.
        /// </summary>
        protected override bool CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.MinigameWindowIDs.PlanetHop;
        }
    }
}
