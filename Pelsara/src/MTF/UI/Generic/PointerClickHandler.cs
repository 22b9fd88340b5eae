using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// Passes pointer clicks on this object on as OnClickEvent, with this handler as the sender.
    /// </summary>
    public class PointerClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public event Action<object> OnClickEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickEvent.Dispatch(this);
        }
    }
}
