/*
 * Base for components that react to a window's lifecycle. RegisterEvents binds the six virtual
 * handlers to one window's events, first detaching from any different window held before.
 * UnregisterEvents detaches them, and OnDestroy calls it so a destroyed widget stops receiving
 * calls. Subclasses override the handlers they need and call the base.
 */
using Pelsara.Framework.Core.Validation;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public abstract class GUIWidget : MonoBehaviour, IWindowEventListener
	{
		[SerializeField]
		protected ValidationMessages validationMessages;

		/// <summary>
		/// The window whose events were subscribed; the reference is kept after UnregisterEvents.
		/// </summary>
		protected Window window;
		
		public virtual void RegisterEvents(Window window)
		{
			if (this.window != window)
			{
				UnregisterEvents();
			}
			
			this.window = window;
			
			window.OnShowEvent += OnShowEvent;
			window.OnShownEvent += OnShownEvent;
			window.OnHideEvent += OnHideEvent;
			window.OnHiddenEvent += OnHiddenEvent;
			window.OnFocusEvent += OnFocusEvent;
			window.OnUnfocusEvent += OnUnfocusEvent;
		}
		
		public void UnregisterEvents()
		{
			// There is nothing to detach when RegisterEvents was never called.
			if (window != null)
			{
				window.OnShowEvent -= OnShowEvent;
				window.OnShownEvent -= OnShownEvent;
				window.OnHideEvent -= OnHideEvent;
				window.OnHiddenEvent -= OnHiddenEvent;
				window.OnFocusEvent -= OnFocusEvent;
				window.OnUnfocusEvent -= OnUnfocusEvent;
			}
		}
		
		protected virtual void OnShowEvent(Window window) {}
		protected virtual void OnShownEvent(Window window) {}
		protected virtual void OnHideEvent(Window window) {}
		protected virtual void OnHiddenEvent(Window window) {}
		protected virtual void OnUnfocusEvent(Window window) {}
		protected virtual void OnFocusEvent(Window window) {}
		
		protected virtual void OnDestroy()
		{
			UnregisterEvents();
		}
	}
}
