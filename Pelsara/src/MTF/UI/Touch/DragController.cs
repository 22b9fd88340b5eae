using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Touch
{
    /// <summary>
    /// Reports the drags on its UI surface through OnDragEvent. While disabled it receives no
    /// drags; a validation set by a tutorial lets only the drags it accepts through.
    /// </summary>
    public class DragController : MonoBehaviour, IDragHandler
    {
        private Func<PointerEventData, bool> dragValidation;

        public event OnDragDelegate OnDragEvent;

        /// <summary>
        /// Null accepts every drag again.
        /// </summary>
        public void SetDragValidation(Func<PointerEventData, bool> validation)
        {
            dragValidation = validation;
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (dragValidation != null && !dragValidation(eventData))
            {
                return;
            }
            if (OnDragEvent != null)
            {
                OnDragEvent(eventData);
            }
        }
    }
}
