/*
 * Drives an Animator through one bool parameter, set true to show and false to hide. Completion is
 * reported once any animator layer reaches the configured shown or hidden state. With no state
 * name set, the callback fires within the Show or Hide call itself. A new request stops the
 * previous wait before the callback field is replaced, so an old wait cannot fire the new
 * callback.
 */
using System;
using System.Collections;
using Pelsara.Framework.Animations;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	[RequireComponent(typeof(Animator))]
	public class AnimatorWidget : AnimatedWidget
	{	
		[SerializeField, AnimatorParameter(AnimatorControllerParameterType.Bool)]
		private string isShownAnimatorParameter;
		
		[Header("Waiting for states (optional)")]
		[SerializeField, AnimatorState]
		private string shownState;
		[SerializeField, AnimatorState]
		private string hiddenState;

		private Animator animator;
		private Coroutine routine;
		private Action onCompleteCallback;
		
		protected virtual void Awake()
		{
			animator = GetComponent<Animator>();
		}

		public override void Hide(bool instant, Action onCompleteCallback)
		{
			if (routine != null)
			{
				StopCoroutine(routine);
			}
			
			this.onCompleteCallback = onCompleteCallback;
			
			if (!instant)
			{
				HideAnimated();
			}
			else
			{
				// Instant hide clears the animator parameter and completes immediately.
				SetHiddenState();
			}
		}

		private void HideAnimated()
		{
			animator.SetBool(isShownAnimatorParameter, false);
			
			routine = StartCoroutine(WaitForStateRoutine(hiddenState));
		}

		private void SetHiddenState()
		{
			// A widget not yet awake (inactive since its window was made) has no animator to clear;
			// it starts from the animator's defaults.
			if (animator != null)
			{
				animator.SetBool(isShownAnimatorParameter, false);
			}
			InvokeOnCompleteCallback();
		}

		public override void Show(Action onCompleteCallback)
		{
			if (routine != null)
			{
				StopCoroutine(routine);
			}
			
			this.onCompleteCallback = onCompleteCallback;
            
			// Uses the animator cached in Awake, so Show requires the component to have been
			// awake.
			animator.SetBool(isShownAnimatorParameter, true);
			
			routine = StartCoroutine(WaitForStateRoutine(shownState));
		}
		
		private IEnumerator WaitForStateRoutine(string stateName)
		{
			bool ready = false;
			
			// StartCoroutine runs this body up to its first yield at once, so an empty name
			// completes before StartCoroutine returns.
			if (!string.IsNullOrEmpty(stateName))
			{
				while (!ready)
				{
					// Every layer is checked each frame, and a match on any one layer is enough.
					for (int i = 0; i < animator.layerCount; i++)
					{
						if (animator.GetCurrentAnimatorStateInfo(i).IsName(stateName))
						{
							ready = true;
						}
					}

					if (!ready)
					{
						yield return null;
					}
				}
			}
            
			InvokeOnCompleteCallback();
		}

		private void InvokeOnCompleteCallback()
		{
			if (onCompleteCallback != null)
			{
				onCompleteCallback();
			}
		}
	}
}
