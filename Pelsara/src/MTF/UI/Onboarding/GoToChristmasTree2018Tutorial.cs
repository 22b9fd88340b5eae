/*
 * Leads the player to the Christmas tree; below level index 3 it stops and deactivates itself
 * after one frame. Otherwise it disables dragging, limits drags to positive horizontal deltas and
 * shows a bubble with the themed hand. It then re-enables dragging and waits until the camera is
 * within maxDistanceFromCameraLockOnPoint of lockOnCamera. Next it stops dragging, moves the
 * camera there, waits for the character to stop walking, shows a second bubble and points at the
 * tree with dragging unrestricted. OnWindowHide restores the hand and drag settings and sends the
 * completion events.
 */
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Touch;
using Pelsara.MTF.General;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Onboarding
{
    public class GoToChristmasTree2018Tutorial : TutorialBehaviour
    {
        [SerializeField] private DragController dragController;
        [SerializeField] private CameraID lockOnCamera;
        [SerializeField] private float maxDistanceFromCameraLockOnPoint = 2.5f;
    
        protected override TutorialID TutorialID
        {
            get { return TutorialID.GoToChristmasTree2018; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            // Level indexes 0 to 2 skip the tutorial; the one-frame yield comes before
            // StopTutorial and the deactivation.
            if (Singleton<PlayerData>.Instance.LevelIndex <= 2)
            {
                yield return null;
                StopTutorial();
                Services.OnboardingService.DeactivateCurrentlyActiveTutorial();
                yield break;
            }

            Christmas2018TreeTutorialBeginEvent.Send();

            dragController.enabled = false;
            // Only drags with delta.x > 0 pass validation. For example, delta (3, 0) is accepted
            // and (-3, 0) rejected, so the player can drag one way only.
            dragController.SetDragValidation(data => data.delta.x > 0);

            yield return new WaitForSeconds(1f);

            SingletonBehaviour<HandOverlay>.Instance.UseChristmasHand();
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.Christmas2018TutorialCheckItOut, true);
            Christmas2018TreeCheckItOutEvent.Send();
        
            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();
            yield return new WaitForSeconds(0.5f);
        
            dragController.enabled = true;
            SingletonBehaviour<HandOverlay>.Instance.PointAt(transform, HandAnimation.ScrollLeft);

            // Re-checked each frame until the player's dragging brings the camera within range.
            // With the default 2.5, a distance of 2.0 ends the wait.
            yield return new WaitWhile(IsCameraNotAtLockOnPosition);
        
            dragController.enabled = false;
            SingletonBehaviour<HandOverlay>.Instance.Hide();

            // Dragging stays disabled during this interpolated move to the lock-on camera.
            yield return CameraController.Instance.MoveToCameraIDEnumerator(lockOnCamera,
                CameraMovementType.Interpolate);
        
            yield return new WaitWhile(IsTamagotchiWalking);
        
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.Christmas2018TutorialLetsLightItUp, true);
            Christmas2018TreeLightItUpEvent.Send();

            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();

            SingletonBehaviour<HandOverlay>.Instance.PointAt(transform, HandAnimation.Click);

            // Clearing the validation lets drags in either direction through again before dragging
            // is re-enabled.
            dragController.SetDragValidation(null);
        
            dragController.enabled = true;
        }

        private bool IsCameraNotAtLockOnPosition()
        {
            Vector3 lockOnCameraPosition = lockOnCamera.CameraPosition.Position;
            Vector3 currentCameraWorldPosition = CameraController.Instance.CurrentCamera.transform.position;
            // True while the straight-line distance exceeds the limit; at exactly 2.5 with the
            // default it returns false and the wait ends.
            return Vector3.Distance(lockOnCameraPosition, currentCameraWorldPosition) > maxDistanceFromCameraLockOnPoint;
        }

        private bool IsTamagotchiWalking()
        {
            return ActiveTamagotchiVisual.Instance.Animator.GetBool(TamagotchiAnimatorParameters.Walking
                .ParameterName);
        }

        protected override void OnWindowHide()
        {
            // Undoes everything the play coroutine may have changed, so hiding at any step leaves
            // dragging on, unvalidated and with the normal hand.
            base.OnWindowHide();
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            dragController.enabled = true;
            dragController.SetDragValidation(null);
            TutorialID.SetComplete();
            Christmas2018TreeClickTreeEvent.Send();
            Christmas2018TreeTutorialEndEvent.Send();
            SingletonBehaviour<HandOverlay>.Instance.UseNormalHand();
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.ChristmasTree2018;
        }
    }
}
