using System;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Alert
{
    /// <summary>
    /// Alert with a title, a message and buttons that carry their own texts: a message with one
    /// button, or a question with a yes and a no button. A button closes the window and then runs
    /// its action; back counts as the no (or only) button.
    /// </summary>
    public class AlertWindowTextButtons : SingletonWindow<AlertWindowTextButtons>, IOnWindowBackPressed
    {
        [SerializeField]
        private StyledText titleText = null;
        [SerializeField]
        private StyledText messageText = null;
        [SerializeField]
        private TextGenericButtonSubprefab yesButton = null;
        [SerializeField]
        private TextGenericButtonSubprefab noButton = null;

        private Action yesAction;
        private Action noAction;

        protected override void OnWindowInitialized()
        {
            yesButton.OnClickEvent += OnYesClicked;
            noButton.OnClickEvent += OnNoClicked;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            yesButton.OnClickEvent -= OnYesClicked;
            noButton.OnClickEvent -= OnNoClicked;
        }

        /// <summary>
        /// One button, shown in the no button's place; it closes and runs the optional action.
        /// </summary>
        public void ShowMessage(string title, string message, string buttonText, Action action = null)
        {
            Show(title, message, null, buttonText, null, action);
        }

        public void ShowQuestion(string title, string message, string yesText, string noText, Action yesAction, Action noAction = null)
        {
            Show(title, message, yesText, noText, yesAction, noAction);
        }

        private void Show(string title, string message, string yesText, string noText, Action yesAction, Action noAction)
        {
            this.yesAction = yesAction;
            this.noAction = noAction;

            titleText.Text = title;
            messageText.Text = message;

            yesButton.gameObject.SetActive(yesText != null);
            if (yesText != null)
            {
                yesButton.Text = yesText;
            }

            noButton.Text = noText;

            Window.Open();
        }

        private void OnYesClicked()
        {
            CloseAndRun(yesAction);
        }

        private void OnNoClicked()
        {
            CloseAndRun(noAction);
        }

        private void CloseAndRun(Action action)
        {
            yesAction = null;
            noAction = null;
            Window.Close();
            action.Dispatch();
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            OnNoClicked();
        }
    }
}
