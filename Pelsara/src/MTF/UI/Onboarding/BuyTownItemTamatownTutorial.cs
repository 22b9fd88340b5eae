/*
 * Guides the player across the town by swipe to an empty field, then into the town item shop.
 * PlayEnumerator disables the drag controller and lets it accept only drags with a negative x
 * delta. After a speech bubble, it enables dragging and waits on HasCameraPassedLockOnCamera.
 * Dragging is then disabled again while the camera moves to lockOnCamera and the pet stops
 * walking. The edit button is shown and pointed at, and the coroutine waits for the shop window.
 * OnWindowHide re-enables dragging and clears the drag validation so normal dragging returns.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Touch;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BuyTownItemTamatownTutorial : TutorialBehaviour
    {
        /// <summary>
        /// The drag controller is turned off and on at set points in the flow. It must end enabled
        /// with no validation, which OnWindowHide restores.
        /// </summary>
        [SerializeField]
        private DragController dragController;

        [SerializeField]
        private CameraID lockOnCamera;

        [SerializeField]
        private AnimatedWidget editTownItemsButton;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.BuyTownItem; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            BuyTownItemTamatownEvent.Send();

            dragController.enabled = false;
            // Drags with zero or positive x delta are rejected, so the player can drag in one
            // direction only.
            dragController.SetDragValidation( data => data.delta.x < 0 );

            yield return new WaitForSeconds( 1 );
            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyTownItemLetMeShowYou, true );
            yield return SpeechBubbleOverlay.Instance.WaitForTap();
            SpeechBubbleOverlay.Instance.Hide();

            yield return new WaitForSeconds( 0.5f );

            // Dragging is enabled only after the bubble is tapped and hidden and half a second has
            // passed.
            dragController.enabled = true;
            HandOverlay.Instance.PointAt( transform, HandAnimation.ScrollRight, 0, 0 );

            // Loops while the lock-on camera's x is less than the current camera's x, and ends
            // once the current camera is at or left of it.
            while( HasCameraPassedLockOnCamera() )
            {
                yield return null;
            }

            BuyTownItemSwipTamatownEvent.Send();

            dragController.enabled = false;

            HandOverlay.Instance.Hide();

            // The camera is moved by interpolation to the lock-on position, and the next step
            // waits until that move finishes.
            yield return CameraController.Instance.MoveToCameraIDEnumerator( lockOnCamera, CameraMovementType.Interpolate );

            // Waits until the pet's Walking animator bool is false, so the bubble appears only
            // after the pet has stopped.
            while( ActiveTamagotchiVisual.Instance.Animator.GetBool( TamagotchiAnimatorParameters.Walking.ParameterName ) )
            {
                yield return null;
            }

            yield return new WaitForSeconds( 1 );
            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyTownItemPutSomethingInTheField,
                true );

            editTownItemsButton.Show();

            yield return new WaitForSeconds( 2 );

            BuyTownItemEmptyFieldEvent.Send();

            HandOverlay.Instance.PointAt( editTownItemsButton, HandAnimation.Click, 180 );

            // The coroutine ends only when the town item shop window is shown.
            yield return WindowID.TownItemShop.Window.WaitForShow();
        }

        /// <summary>
        /// Compares only x positions; y and z of either camera play no part.
        /// </summary>
        private bool HasCameraPassedLockOnCamera()
        {
            Vector3 lockOnCameraPosition = lockOnCamera.CameraPosition.Position;

            return lockOnCameraPosition.x < CameraController.Instance.CurrentCamera.transform.position.x;
        }

        protected override void OnWindowHide()
        {
            BuyTownItemGoItemShopEvent.Send();

            dragController.enabled = true;
            dragController.SetDragValidation( null );
        }

        protected override bool CanPerformNavigation( WindowID windowID )
        {
            return windowID == WindowID.TownItemShop;
        }
    }
}
