/*
 * Toggles its GameObject with the window: active while shown and inactive while hidden, or the
 * reverse when invert is set.
 */
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public class GameObjectWidget : GUIWidget
	{
		[SerializeField]
		private bool invert;
		
		protected override void OnShowEvent(Window window)
		{
			base.OnShowEvent(window);
			gameObject.SetActive(!invert);
		}
		
		protected override void OnHideEvent(Window window)
		{
			base.OnHideEvent(window);
			gameObject.SetActive(invert);
		}
	}
}
