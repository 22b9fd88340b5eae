/*
 * Runs the show and hide animations of a window's child AnimatedWidgets and reports one completion
 * for the whole group. In sequential mode it chains children through their callbacks, waiting on
 * each child that asks for it. Otherwise a routine starts the children at their delays, sorted
 * ascending in Awake, then pads the wait to the total duration. While a transition runs, a further
 * Show or Hide starts nothing new: it replaces the callback and completes at once, ending the
 * transition. OnValidate converts the older child element arrays into animation entries.
 */
using System;
using System.Collections;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public class WidgetAnimationController : AnimatedWidget, IWindowAnimationController
	{
		[SerializeField]
		private bool runSequentially;
		[SerializeField]
		private bool hasTriggerCondition;
		[SerializeField, HideIf("hasTriggerCondition", false)]
		private WindowAnimationConditions windowAnimationConditions;

		[SerializeField]
		private AnimatedWidget[] showChildElements;
		[SerializeField]
		private AnimatedWidget[] hideChildElements;
		
		[SerializeField]
		private WidgetAnimationData[] showAnimations;
		[SerializeField]
		private WidgetAnimationData[] hideAnimations;
		
		[SerializeField]
		private float totalShowDuration = 0.5f;
		[SerializeField]
		private float totalHideDuration = 0.5f;
		
		private Action onCompleteCallback;
		private Routine routine;
		private bool inTransition;
		private bool instant;
		
		public override void Show(Action onCompleteCallback)
		{
			this.onCompleteCallback = onCompleteCallback;

			if (!inTransition)
			{
				StartShowAnimation();
			}
			else
			{
				InvokeOnCompleteCallback();
			}
		}
		
		private void StartShowAnimation()
		{
			inTransition = true;
			if (runSequentially)
			{
				OpenWindowElement(0);
			}
			else
			{
				routine = Routine.Start(OpenAllElements());
			}
		}

		protected virtual void Awake()
		{
			if (!runSequentially)
			{
				// The parallel routine waits the delay minus the time already waited, which needs
				// ascending delays; sequential mode keeps the configured order.
				Array.Sort(showAnimations);
				Array.Sort(hideAnimations);
			}
		}

		private IEnumerator OpenAllElements()
		{
			float waited = 0f;
			
			for (int i = 0; i < showAnimations.Length; i++)
			{
				float delay = showAnimations[i].delay;
				
				// Example: delays 0, 0.2, 0.2 and 0.5 wait 0.2 before the second and third widgets
				// and 0.3 before the fourth. A total of 0.5 then adds no wait, while a total of
				// 1.0 adds 0.5.
				if (delay > waited)
				{
					yield return new WaitForSeconds(delay - waited);
					waited = delay;
				}
				
				if (showAnimations[i].widget.CanShow)
				{
					showAnimations[i].widget.Show();
				}
			}

			if (totalShowDuration > waited)
			{
				yield return new WaitForSeconds(totalShowDuration - waited);
			}

			InvokeOnCompleteCallback();
		}
		
		private void OpenWindowElement(int index)
		{
			if (index < showAnimations.Length)
			{
				AnimatedWidget widget = showAnimations[index].widget;

				if (widget.WaitForCompletion)
				{
					// The next child starts only when this one reports completion, so the chain
					// advances through nested callbacks.
					Action callback = () =>
					{
						OpenWindowElement(index + 1);
					};

					if (widget.CanShow)
					{
						widget.Show(callback);	
					}
					else
					{
						// A child that may not show is skipped without waiting.
						callback();
					}
				}
				else
				{
					if (widget.CanShow)
					{
						widget.Show();	
					}
					OpenWindowElement(index + 1);
				}
			}
			else
			{
				InvokeOnCompleteCallback();
			}
		}
		
		public override void Hide(bool instant, Action onCompleteCallback)
		{
			this.onCompleteCallback = onCompleteCallback;

			if (!inTransition)
			{
				this.instant = instant;
				StartHideAnimation();
			}
			else
			{
				InvokeOnCompleteCallback();
			}
		}
		
		private void StartHideAnimation()
		{
			inTransition = true;
			// An instant hide always takes the chain, passing instant on to each child.
			if (runSequentially || instant)
			{
				HideWindowElement(0);
			}
			else
			{
				routine = Routine.Start(HideAllElements());
			}
		}
		
		private IEnumerator HideAllElements()
		{
			float waited = 0f;
			
			for (int i = 0; i < hideAnimations.Length; i++)
			{
				float delay = hideAnimations[i].delay;

				if (delay > waited && !instant)
				{
					yield return new WaitForSeconds(delay - waited);
					waited = delay;
				}

				// Hiding ignores the children's CanShow conditions.
				hideAnimations[i].widget.Hide(instant);
			}

			if (totalHideDuration > waited && !instant)
			{
				yield return new WaitForSeconds(totalHideDuration - waited);
			}

			InvokeOnCompleteCallback();
		}

		private void HideWindowElement(int index)
		{
			if (index < hideAnimations.Length)
			{
				AnimatedWidget widget = hideAnimations[index].widget;

				if (widget.WaitForCompletion)
				{
					Action callback = () =>
					{
						HideWindowElement(index + 1);
					};

					widget.Hide(instant, callback);
				}
				else
				{
					widget.Hide(instant);
					HideWindowElement(index + 1);
				}
			}
			else
			{
				InvokeOnCompleteCallback();
			}
		}

		private void InvokeOnCompleteCallback()
		{
			// Clearing the flag here is what lets the next Show or Hide start animating.
			inTransition = false;
			if (routine != null)
			{
				routine.Stop();
			}
			if (onCompleteCallback != null)
			{
				onCompleteCallback();
			}
		}
		
		public bool CanTrigger()
		{
			if (!hasTriggerCondition)
			{
				return true;
			}

			return windowAnimationConditions.CanTrigger();
		}

		/// <summary>
		/// Clamps both durations to zero or more. An older showChildElements or hideChildElements
		/// array has its widgets turned into zero-delay entries, which replace the current list.
		/// Sequential mode is then turned on and the old array is cleared, so the conversion
		/// happens only once. Example: three child elements become three entries run one after
		/// another.
		/// </summary>
		protected virtual void OnValidate()
		{
			if (totalShowDuration < 0f)
			{
				totalShowDuration = 0f;
			}

			if (totalHideDuration < 0f)
			{
				totalHideDuration = 0f;
			}

			if (showChildElements != null && showChildElements.Length > 0)
			{
				showAnimations = new WidgetAnimationData[showChildElements.Length];
				
				for (int i = 0; i < showAnimations.Length; i++)
				{
					showAnimations[i] = new WidgetAnimationData {widget = showChildElements[i]};
				}
				
				runSequentially = true;
				showChildElements = null;
			}

			if (hideChildElements != null && hideChildElements.Length > 0)
			{
				hideAnimations = new WidgetAnimationData[hideChildElements.Length];
				
				for (int i = 0; i < hideAnimations.Length; i++)
				{
					hideAnimations[i] = new WidgetAnimationData
					{
						widget = hideChildElements[i]
					};
				}
				
				runSequentially = true;
				hideChildElements = null;
			}
		}

		[Serializable]
		private class WidgetAnimationData : IComparable<WidgetAnimationData>
		{
			[SerializeField]
			public AnimatedWidget widget;
			[SerializeField]
			public float delay;

			/// <summary>
			/// Orders entries by ascending delay for Array.Sort.
			/// </summary>
			public int CompareTo(WidgetAnimationData other)
			{
				return delay.CompareTo(other.delay);
			}
		}
	}
}
