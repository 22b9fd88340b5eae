/*
 * Score items animate in once: ShowEnumerator runs the subclass animation as a Routine and sets
 * the visible flag when it ends, so later calls return at once until Hide clears the flag.
 * SkipShowAnimations sets the flag, stops any running show and lets the subclass jump to its end
 * state.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.MTF.UI.MinigameScore
{
	public abstract class ScoreItemGUIBase : MonoBehaviour
	{
		private bool isVisible;

		private Routine showRoutine;

		public abstract void Setup();

		protected abstract void SkipShowAnimationsInternal();

		protected abstract void HideInternal();

		protected abstract IEnumerator ShowEnumeratorInternal();

		public void Hide()
		{
			HideInternal();
			isVisible = false;
		}

		public IEnumerator ShowEnumerator()
		{
			if (isVisible)
			{
				yield break;
			}
			showRoutine = Routine.Start(ShowEnumeratorInternal());
			yield return showRoutine;
			isVisible = true;
		}

		public void SkipShowAnimations()
		{
			isVisible = true;
			if (showRoutine != null)
			{
				showRoutine.Stop();
			}
			SkipShowAnimationsInternal();
		}
	}
}
