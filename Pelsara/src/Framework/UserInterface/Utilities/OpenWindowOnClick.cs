/*
 * Opens the configured window through the window service when its UI element is clicked, passing
 * along whether to go back in history.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Pelsara.Framework.UserInterface.Utilities
{
	public class OpenWindowOnClick : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		[FormerlySerializedAs("windowId")]
		[WindowIDEditorOptions(CanShowAsReference = false)]
		protected WindowID targetWindowId;
		[SerializeField]
		private bool goBackInHistory;
		
		/// <summary>
		/// Static, so one service reference is shared by every instance and subclass.
		/// </summary>
		protected static readonly ServiceReference<IWindowService> windowService = new ServiceReference<IWindowService>();
		
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			windowService.Reference.Open(targetWindowId, goBackInHistory);
		}
	}
}
