/*
 * Runs the teen evolution tutorial when the evolution window's next character is in the Teen
 * phase. It reveals a step GUI, runs three speech dialogs, opens the HUD windows and points the
 * hand at the evolution tree button; that tree is the only permitted navigation target. For any
 * other phase it hides the step GUI and ends at once. showedTutorial links the two halves:
 * OnWindowHide marks the tutorial complete only if the dialogs reached the third line, and
 * otherwise deactivates it.
 */
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Evolution;
using Pelsara.MTF.UI.EvolutionTree;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class EvolutionTutorial : TutorialBehaviour
    {
        [SerializeField] private EvolutionTutorialAnimationStepGUI evolutionTutorialAnimationStepGUI;

        /// <summary>
        /// Set right after the third dialog is shown. OnWindowHide uses it to choose between
        /// completing and only deactivating the tutorial.
        /// </summary>
        private bool showedTutorial;
    
        protected override TutorialID TutorialID
        {
            get { return TutorialID.Evolution; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            if (SingletonBehaviour<EvolutionWindow>.Instance.NextTamagotchi.EvolutionPhaseID != EvolutionPhaseID.Teen)
            {
                evolutionTutorialAnimationStepGUI.SetDisplay(false);
                yield break;
            }

            evolutionTutorialAnimationStepGUI.SetDisplay(true);

            // Waits until the step GUI's object is actually active after SetDisplay(true) before
            // the first dialog appears.
            while (!evolutionTutorialAnimationStepGUI.gameObject.activeSelf)
            {
                yield return null;
            }

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingEvolutionTeenText1,
                SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();
            
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingEvolutionTeenText2,
                SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();
            
            // The third dialog is not waited on, so it stays up while the windows open and the
            // hand points.
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingEvolutionTeenText3,
                SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);

            showedTutorial = true;

            Services.WindowService.Open(WindowID.EvolutionButton, false);
            Services.WindowService.Open(WindowID.ExperienceMeter, false);
            Services.WindowService.Open(WindowID.Currency, false);
            Services.WindowService.Open(WindowID.PhotoAlbumButton, false);

            SingletonBehaviour<HandOverlay>.Instance.PointAt(
                SingletonBehaviour<EvolutionTreeButtonWindow>.Instance.GetButtonTransform(),
                HandAnimation.Click, 0, 10);
        }

        protected override void OnWindowHide()
        {
            // If the window hides before the third dialog, the tutorial is deactivated instead of
            // completed and the step GUI is not told it was shown.
            if (!showedTutorial)
            {
                Services.OnboardingService.DeactivateCurrentlyActiveTutorial();
            }
            else
            {
                evolutionTutorialAnimationStepGUI.ShowedTutorial();
                TutorialID.SetComplete();
            }
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.EvolutionTree;
        }
    }
}
