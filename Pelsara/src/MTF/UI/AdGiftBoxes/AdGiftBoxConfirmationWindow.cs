/*
 * Confirmation window whose spin button simply closes it; callers open it through
 * OpenAndWaitForHiddenEnumerator and resume once it is fully hidden.
 */
using System.Collections;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.AdGiftBoxes
{
    public class AdGiftBoxConfirmationWindow : SingletonWindow<AdGiftBoxConfirmationWindow>
    {
        [UnityEngine.SerializeField]
        private GenericButtonSubprefab spinButton;
        
        protected override void OnWindowInitialized()
        {
            base.OnWindowInitialized();

            spinButton.Instance.OnClickEvent += OnSpinButtonClick;
        }

        private void OnSpinButtonClick()
        {
            Window.Close();
        }

        public IEnumerator OpenAndWaitForHiddenEnumerator()
        {
            Window.Open();
            yield return Window.WaitForHidden();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // Detaches the click handler added in OnWindowInitialized.
            spinButton.Instance.OnClickEvent -= OnSpinButtonClick;
        }
    }
}
