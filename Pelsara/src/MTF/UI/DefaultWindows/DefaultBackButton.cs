using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.DefaultWindows
{
    /// <summary>
    /// The on-screen back button: a click acts as the device's back key on the focussed window,
    /// unless the button has been made not interactible.
    /// </summary>
    public class DefaultBackButton : SingletonWindow<DefaultBackButton>
    {
        [SerializeField]
        private GenericButtonSubprefab button = null;

        private bool interactible = true;

        protected override void OnWindowInitialized()
        {
            button.OnClickEvent += OnClick;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            button.OnClickEvent -= OnClick;
        }

        public void SetInteractible(bool interactible)
        {
            this.interactible = interactible;
        }

        public Transform GetButtonTransform()
        {
            return button.transform;
        }

        private void OnClick()
        {
            Window focussedWindow = Services.WindowService.FocussedWindow;
            if (interactible && focussedWindow != null)
            {
                focussedWindow.DispatchOnBackPressedEvent();
            }
        }
    }
}
