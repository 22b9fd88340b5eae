/*
 * A singleton window whose coroutine shows a fading message with a pointing hand and yields once
 * per frame until its button is tapped, then closes. A busy flag marks the window as in use
 * between StartUsing and StopUsing, and overlapping or unbalanced calls are reported through error
 * logs rather than blocked.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.Localizations;

namespace Pelsara.MTF.UI.WaitForTap
{
    public class WaitForTapWindow : SingletonWindow<WaitForTapWindow>
    {
        [SerializeField]
        private Button waitForTapButton;
        [SerializeField]
        private StyledText waitForTapText;

        bool userInteracted;
        bool isBeingUsed;
        /// <summary>
        /// Holds the message of the caller currently using the window, so that an overlapping call
        /// can log it.
        /// </summary>
        string stackTrace;

        /// <summary>
        /// Opens the window, fades in the message and waits until the button gets tapped.
        /// The message is also kept for debugging when the window is used twice at the same time.
        /// </summary>
        /// <param name="targetMessage">The message shown on the button.</param>
        /// <returns>Completes after the tap, once the window has been closed.</returns>
        public IEnumerator ShowAndWaitForTap(string targetMessage = null)
        {
            // Called before the default text is filled in, so logs show the caller's raw argument.
            StartUsing(targetMessage);

            if (string.IsNullOrEmpty(targetMessage))
            {
                targetMessage = LocalizationKeys.WaitFortapWindowWaitForTap.Localized;
            }

            // The text is made transparent before it is set, so the new message fades in rather
            // than flashing.
            waitForTapText.Alpha = 0;
            waitForTapText.Text = targetMessage;

            Window.Open();

            waitForTapText.DOFadeIn(0.5f);

            SingletonBehaviour<HandOverlay>.Instance.PointAt(waitForTapText.transform, HandAnimation.Click, 0f, 20f, null);

            // Reset just before polling, so a tap that arrived earlier does not end the wait.
            userInteracted = false;
            while (userInteracted == false)
            {
                yield return null;
            }

            SingletonBehaviour<HandOverlay>.Instance.Hide();

            Window.Close();

            StopUsing();
        }

        private void StartUsing(string targetMessage)
        {
            // A second caller is only logged, not blocked; both coroutines then share the same
            // window and the same tap flag.
            if (isBeingUsed == true)
            {
                Debug.LogError("WaitForTapWindow was already being used! " + targetMessage);
                Debug.LogError("Stacktrace: " + stackTrace);
            }
            stackTrace = targetMessage;
            isBeingUsed = true;
        }

        private void StopUsing()
        {
            if (isBeingUsed == false)
            {
                Debug.LogError("WaitForTapWindow wasn't used anymore, it was started twice!");
            }

            isBeingUsed = false;
        }

        protected override void Awake()
        {
            base.Awake();
            waitForTapButton.onClick.AddListener(OnTapButton);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            waitForTapButton.onClick.RemoveAllListeners();
        }

        private void OnTapButton()
        {
            userInteracted = true;
        }
    }
}
