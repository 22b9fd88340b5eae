/*
 * Plays one clip on a legacy Animation component, forward to show and backward to hide. It then
 * calls the completion callback after a wait as long as the clip. Each new Show or Hide first
 * stops the pending wait. This matters because the stored callback is replaced, and the old wait
 * would otherwise fire the new callback early.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public class AnimationWidget : AnimatedWidget
	{
		[SerializeField]
		private Animation animation;
		[SerializeField]
		private AnimationClip clip;
		
		private Coroutine routine;
		private Action onCompleteCallback;
		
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
				SetHiddenState();
			}
		}
		
		private void HideAnimated()
		{
			AnimationState state = animation[clip.name];
			
			state.speed = -1f;
			// Reversed playback has to start from the end: a 0.4 s clip starts at 0.4 and runs
			// back to 0 over 0.4 s.
			state.time = state.length;

			animation.Play();

			routine = StartCoroutine(AnimationRoutine(state.length));
		}
		
		/// <summary>
		/// Leaves the state at the clip's start time, where the reversed hide ends, and completes at
		/// once.
		/// </summary>
		private void SetHiddenState()
		{
			AnimationState state = animation[clip.name];
			
			state.speed = -1f;
			state.time = 0f;
			InvokeOnCompleteCallback();
		}

		public override void Show(Action onCompleteCallback)
		{
			if (routine != null)
			{
				StopCoroutine(routine);
			}
			
			this.onCompleteCallback = onCompleteCallback;

			AnimationState state = animation[clip.name];
			
			state.speed = 1f;
			state.time = 0f;

			animation.Play();
			
			routine = StartCoroutine(AnimationRoutine(state.length));
		}

		private IEnumerator AnimationRoutine(float time)
		{
			// WaitForSeconds uses scaled time, so the callback follows Time.timeScale.
			yield return new WaitForSeconds(time);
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
