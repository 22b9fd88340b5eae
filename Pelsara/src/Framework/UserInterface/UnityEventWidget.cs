/*
 * Raises its serialized onShow or onHide UnityEvent when the window starts showing or hiding,
 * after the base handler.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Pelsara.Framework.UserInterface
{
	public class UnityEventWidget : GUIWidget
	{
		[SerializeField]
		private UnityEvent onShow;
		[SerializeField]
		private UnityEvent onHide;
		
		protected override void OnShowEvent(Window window)
		{
			base.OnShowEvent(window);
			onShow.Invoke();
		}
		
		protected override void OnHideEvent(Window window)
		{
			base.OnHideEvent(window);
			onHide.Invoke();
		}
	}
}
