/*
 * Runs the egg hatching sequence as a coroutine. It waits until the active character is no longer
 * Mametchi, then spawns a walk sequence beside the house's mentor visual. If the active character
 * is still an egg, OpenEggEnumerator gates the window's opening sequence and waits for the hatch.
 * A chain of tap-to-advance speech bubbles follows, then the walk plays and is destroyed,
 * FtueEndFtueEndEvent is sent and the main room opens. OnWindowHide destroys any walk instance
 * still alive, so hiding the window mid-sequence does not leave it in the scene.
 */
using System.Collections;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Animations;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Evolution;
using Pelsara.MTF.UI.MainButtons;
using Pelsara.MTF.UI.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class EggOpeningTutorial : TutorialBehaviour
    {
        [SerializeField] private EggOpeningWindow eggOpeningWindow;
        [SerializeField] private GameObject interactivityGameObject;

        [SerializeField] private TamagotchiSequenceController walkToTamatownSequence;

        /// <summary>
        /// Runtime copy of walkToTamatownSequence. It is set in PlayEnumerator and reset to null
        /// after destruction there or in OnWindowHide, so both paths check it before destroying.
        /// </summary>
        private TamagotchiSequenceController walkToTamatownInstance;

        private TamagotchiVisual mametchiVisual;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.EggOpening; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            // Polls once per frame; the sequence continues only once the active character ID is
            // something other than Mametchi.
            while (Singleton<ActiveTamagotchi>.Instance.TamagotchiID == TamagotchiID.Mametchi)
            {
                yield return null;
            }

            mametchiVisual = LocationID.House.EggOpeningMametchi.Get<TamagotchiVisual>();

            // Instantiated under the mentor visual so it takes that position, then reparented to
            // the visual's own parent with world position kept, so it no longer follows the visual
            // it will animate.
            walkToTamatownInstance = Instantiate(walkToTamatownSequence, mametchiVisual.transform);
            walkToTamatownInstance.transform.SetParent(walkToTamatownInstance.transform.parent.parent, true);

            // The hatch step runs only while the active character is the egg; otherwise the
            // dialogue starts straight away.
            if (Singleton<ActiveTamagotchi>.Instance.TamagotchiID == TamagotchiID.Egg)
            {
                yield return OpenEggEnumerator(); 
            }
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingEggOpeningTakeCare, true);
            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingEggOpeningOffToTamatown, true);

            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingEggOpeningBringSomeFriends, true);
            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingEggOpeningGoodLuck, true);
            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();

            // Setup must precede Play. WaitFor yields until the sequence finishes, after which it
            // is cleared and its object destroyed.
            walkToTamatownInstance.Setup(mametchiVisual.gameObject);
            walkToTamatownInstance.Play();
            yield return walkToTamatownInstance.WaitFor();
            walkToTamatownInstance.Clear();

            if (walkToTamatownInstance != null)
            {
                Destroy(walkToTamatownInstance.gameObject);
            }

            walkToTamatownInstance = null;

            // Half-second pause between the end of the walk and the end event plus the main room
            // opening.
            yield return new WaitForSeconds(0.5f);

            FtueEndFtueEndEvent.Send();
            
            Services.WindowService.Open(WindowID.RoomWindowIDs.MainRoom, true);
        }

        private IEnumerator OpenEggEnumerator()
        {
            // Each egg tap reported by the game event is forwarded to OnTap, which sends the tap
            // analytics event.
            Events.Game.EggOpening.OnTap += OnTap;
        
            // During the one-second lead-in, interaction is off and the window may not start its
            // sequence. SetAllowStartSequence(true) below reopens it once the prompt is shown.
            interactivityGameObject.SetActive(false);
            eggOpeningWindow.SetAllowStartSequence(false);

            yield return new WaitForSeconds(1);

            try
            {
                // Turns the mentor's eyes toward the top corner of the active character's collider
                // bounds. Any exception is logged and the tutorial carries on.
                mametchiVisual.TamagotchiBehaviour.FocusEyes(ActiveTamagotchiVisual.Instance.TamagotchiBehaviour.Collider.bounds.max, TrackingOptions.UseHead);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingEggOpeningOpenIt, false);
            eggOpeningWindow.SetAllowStartSequence(true);

            EggOpeningNewEggEvent.Send();

            // Polls until the window reports the egg open, then hides the prompt and plays a short
            // cheer before returning to idle.
            while (!eggOpeningWindow.IsEggOpen)
            {
                yield return null;
            }

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();
        
            yield return mametchiVisual.Animator.PlayAndWait(TamagotchiAnimatorStates.CheerShort);
            mametchiVisual.Animator.Play(TamagotchiAnimatorStates.Idle.StateName);

            // Control goes back to PlayEnumerator only once the window has shown the new-character
            // GUI.
            while (!eggOpeningWindow.ShownNewTamagotchiGUI)
            {
                yield return null;
            }
        }

        private void OnTap()
        {
            EggOpeningTapEggEvent.Send();
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        {
            // Only the main room counts as an allowed navigation target; any other window ID gets
            // false.
            return windowID == WindowID.RoomWindowIDs.MainRoom;
        }

        protected override void OnWindowHide()
        {
            if (walkToTamatownInstance != null)
            {
                Destroy(walkToTamatownInstance.gameObject);
            }

            walkToTamatownInstance = null;
        }
    }
}
