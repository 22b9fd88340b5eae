/*
 * Guides the player home from town. It locks the camera on a set location, disables dragging,
 * shows a speech bubble and points the hand at the home button. A click sends analytics and hooks
 * one-shot loading start and finish events. Under a full-screen loading overlay, it then sends the
 * active character to town and opens the egg opening window, the only navigation this tutorial
 * permits. OnWindowHide unhooks the button, re-enables dragging and marks the tutorial complete.
 */
using System.Collections;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Touch;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class GoBackToHomeTutorial : TutorialBehaviour
    {
        [SerializeField] private GenericButtonSubprefab homeButton;
        [SerializeField] private DragController dragController;

        [SerializeField] private CameraID lockOnCamera;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.GoBackToHome; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            CameraController.Instance.SetCameraLocation(lockOnCamera);
            // Dragging stays off until OnWindowHide, so the view remains on lockOnCamera for the
            // whole tutorial.
            dragController.enabled = false;
            yield return new WaitForSeconds(1);

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingGoBackHomeNewArrival, true);
            yield return new WaitForSeconds(1);
            GoBackToHomeTamatown2Event.Send();
        
            SingletonBehaviour<HandOverlay>.Instance.PointAt(homeButton, HandAnimation.Click, 180, 100);
            // The click handler is attached only after the hand points at the button, and is
            // detached in OnWindowHide.
            homeButton.OnClickEvent += GoToEggOpening;
        }

        private void GoToEggOpening()
        {
            GoBackToHomeGoHomeEvent.Send();
        
            // SubscribeOnce ties each analytics event to the next loading start and finish only.
            Events.Core.Loading.OnLoadingStarted.SubscribeOnce(GoBackToHomeLoadingStart3Event.Send);
            Events.Core.Loading.OnLoadingFinished.SubscribeOnce(GoBackToHomeLoadingEnd3Event.Send);
            // The state change happens inside the overlay callback: SendToTown runs before the egg
            // opening window opens.
            SingletonBehaviour<LoadingOverlay>.Instance.Show(LoadingOverlay.LoadVisual.FullScreen, () =>
            {
                Singleton<ActiveTamagotchi>.Instance.SendToTown();
                WindowID.EggOpening.Window.Open();
            });
        }

        protected override void OnWindowHide()
        {
            homeButton.OnClickEvent -= GoToEggOpening;
            dragController.enabled = true;
            TutorialID.SetComplete();
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.EggOpening;
        }
    }
}
