using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Camera.Interaction;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Tamatown
{
    /// <summary>
    /// The town screen. Dragging it pans the camera along the town. While a town sequence plays (a
    /// gift, a memorable moment) its buttons take no input; every show starts with input allowed.
    /// </summary>
    public class TamatownWindow : SingletonWindow<TamatownWindow>, IOnWindowShow
    {
        [SerializeField]
        private CanvasGroup canvasGroup = null;
        [SerializeField]
        private DragCameraController dragCameraController = null;

        public bool InteractionsAllowed
        {
            get { return canvasGroup.interactable; }
        }

        public void AllowInteractions(bool allow)
        {
            canvasGroup.interactable = allow;
            canvasGroup.blocksRaycasts = allow;
        }

        void IOnWindowShow.OnWindowShow()
        {
            AllowInteractions(true);
            dragCameraController.SetAndUpdateCameraInteractionReceiver(CameraID.TownCameraIDs.OutsideHouse.CameraPositionGroup);
        }
    }
}
