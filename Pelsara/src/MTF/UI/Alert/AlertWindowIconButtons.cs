using System;
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Alert
{
    /// <summary>
    /// Shared alert with a title, a message and icon buttons: a waiting message without buttons, an
    /// error with an OK button, or a question with yes and no buttons. A button closes the window
    /// and then runs its action.
    /// </summary>
    public class AlertWindowIconButtons : SingletonWindow<AlertWindowIconButtons>
    {
        [SerializeField]
        private StyledText titleText = null;
        [SerializeField]
        private StyledText messageText = null;
        [SerializeField]
        private GameObject waitingIcon = null;
        [SerializeField]
        private GameObject okButton = null;
        [SerializeField]
        private GameObject yesButton = null;
        [SerializeField]
        private GameObject noButton = null;

        private Action okAction;
        private Action yesAction;
        private Action noAction;

        public void ShowWaitingMessage(string title, string message)
        {
            Show(title, message, waiting: true, question: false);
        }

        public void ShowError(LocalizationKey messageKey, Action callback)
        {
            Show(string.Empty, messageKey.Localized, waiting: false, question: false);
            okAction = callback;
        }

        public void ShowQuestion(string title, string message, Action yesAction, Action noAction = null)
        {
            Show(title, message, waiting: false, question: true);
            this.yesAction = yesAction;
            this.noAction = noAction;
        }

        /// <summary>
        /// Closes without running any button action.
        /// </summary>
        public void Close()
        {
            ClearActions();
            Window.Close();
        }

        public IEnumerator WaitForHidden()
        {
            return Window.WaitForHidden();
        }

        // Click handlers of the icon buttons.
        public void OnOkClicked()
        {
            CloseAndRun(okAction);
        }

        public void OnYesClicked()
        {
            CloseAndRun(yesAction);
        }

        public void OnNoClicked()
        {
            CloseAndRun(noAction);
        }

        private void Show(string title, string message, bool waiting, bool question)
        {
            ClearActions();
            titleText.Text = title;
            messageText.Text = message;
            waitingIcon.SetActive(waiting);
            okButton.SetActive(!waiting && !question);
            yesButton.SetActive(question);
            noButton.SetActive(question);
            Window.Open();
        }

        private void CloseAndRun(Action action)
        {
            Close();
            action.Dispatch();
        }

        private void ClearActions()
        {
            okAction = null;
            yesAction = null;
            noAction = null;
        }
    }
}
