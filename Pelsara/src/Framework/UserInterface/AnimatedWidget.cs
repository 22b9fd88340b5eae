/*
 * Base for widgets whose show and hide run over time and report completion through a callback.
 * Subclasses supply the callback forms of Show and Hide, and the no-argument forms pass a no-op
 * callback. When its registered window starts showing or hiding, the widget animates itself only
 * if it is set to act without an animation controller. Otherwise it does nothing until a caller
 * such as WidgetAnimationController invokes it. CanShow asks every IWidgetAnimationCondition on
 * the same GameObject, collected during registration.
 */
using System;
using Pelsara.Framework.Attributes;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.Framework.UserInterface
{
	public abstract class AnimatedWidget : GUIWidget 
	{
		[SerializeField]
		[Tooltip("Show this widget without being called by an animation controller")]
        [FormerlySerializedAs("activateWithoutSequenceController")]
		private bool activateWithoutAnimationController;
		[SerializeField]
		[Tooltip("Should the caller wait for this animation to complete")]
		[HideIf("activateWithoutAnimationController", true)]
		private bool waitForCompletion = true;
		
		/// <summary>
		/// Filled in RegisterEvents and null until then.
		/// </summary>
		private IWidgetAnimationCondition[] widgetAnimationConditions;
		
		public bool ActivateWithoutAnimationController => activateWithoutAnimationController;
		public bool WaitForCompletion => waitForCompletion;

		public abstract void Show(Action onCompleteCallback);
		public abstract void Hide(bool instant, Action onCompleteCallback);

		public void Show()
		{
			Show(DummyCallback);
		}
		
		public void Hide(bool instant = false)
		{
			Hide(instant, DummyCallback);
		}

		public override void RegisterEvents(Window window)
		{
			base.RegisterEvents(window);
			// GetComponents returns an empty array when there are none, so CanShow then stays
			// true.
			widgetAnimationConditions = GetComponents<IWidgetAnimationCondition>();
		}

		protected override void OnShowEvent(Window window)
		{
			base.OnShowEvent(window);

			if (activateWithoutAnimationController)
			{
				Show(DummyCallback);
			}
		}
		
		protected override void OnHideEvent(Window window)
		{
			base.OnHideEvent(window);

			if (activateWithoutAnimationController)
			{
				Hide(false, DummyCallback);
			}
		}
		
		private static void DummyCallback() {}
		
		public bool CanShow
		{
			get
			{
				// Before registration no conditions are known, so showing is allowed.
				if (widgetAnimationConditions == null)
				{
					return true;
				}
				
				for (int i = 0; i < widgetAnimationConditions.Length; i++)
				{
					IWidgetAnimationCondition condition = widgetAnimationConditions[i];
					
					if (!condition.CanShow)
					{
						return false;
					}
				}

				return true;
			}
		}
	}
}
