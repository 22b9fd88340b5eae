/*
 * Blocks progress until the player taps a target. WaitForTap starts one shared routine that
 * enables the click target and a raycast blocker, points the hand at a target, and checks each
 * frame whether a pointer click has set a flag. The routine then hides the hand and resets, which
 * disables both again and clears the routine so the next WaitForTap starts fresh. Window
 * initialization and window hide also reset.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Onboarding
{
    public class WaitForTapBehaviour : MonoBehaviour, IPointerClickHandler, IOnWindowInitialized, IOnWindowHide
    {
        [SerializeField]
        private MaskableGraphic clickTarget;

        [SerializeField]
        private RaycastTarget raycastBlocker;

        [SerializeField]
        private RectTransform handTarget;

        private bool hasClicked;
        private Routine waitForTapRoutine;

        /// <summary>
        /// Calls made while a wait is running return the same routine instead of starting another.
        /// </summary>
        public Routine WaitForTap()
        {
            if (waitForTapRoutine == null)
            {
                waitForTapRoutine = Routine.Start(WaitForTapEnumerator());
            }
            return waitForTapRoutine;
        }

        private IEnumerator WaitForTapEnumerator()
        {
            clickTarget.raycastTarget = true;
            raycastBlocker.enabled = true;

            // Cleared here so that a click made before this wait does not end it at once.
            hasClicked = false;

            SingletonBehaviour<HandOverlay>.Instance.PointAt(handTarget, HandAnimation.Click, 30f);
            while (!hasClicked)
            {
                yield return null;
            }

            SingletonBehaviour<HandOverlay>.Instance.Hide();

            // Reset is the last step, so stopping the routine from inside its own enumerator cuts
            // nothing off.
            Reset();
        }

        private void Reset()
        {
            clickTarget.raycastTarget = false;
            raycastBlocker.enabled = false;

            if (waitForTapRoutine != null)
            {
                waitForTapRoutine.Stop();
            }
            waitForTapRoutine = null;
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // Sets the flag that WaitForTapEnumerator checks each frame; a click outside a wait is
            // cleared when the next wait starts.
            hasClicked = true;
        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            Reset();
        }

        void IOnWindowHide.OnWindowHide()
        {
            // When the window hides, any running wait is stopped and both raycast settings are
            // turned off.
            Reset();
        }
    }
}
