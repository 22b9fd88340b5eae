/*
 * Closes the configured window through the window service when its UI element is clicked.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.Framework.UserInterface.Utilities
{
    public class CloseWindowOnClick : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The window passed to Close, which need not be the window this element sits in.
        /// </summary>
        [SerializeField]
        private WindowID targetWindowId;
        
        private readonly ServiceReference<IWindowService> windowService = new ServiceReference<IWindowService>();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            windowService.Reference.Close(targetWindowId);
        }
    }
}
