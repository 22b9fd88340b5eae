using System.Collections;

namespace DG.Tweening
{
	/// <summary>
	/// Tween helpers DOTween lacks, in its namespace so every script using tweens sees them.
	/// </summary>
	public static class DOTweenExtensions
	{
		/// <summary>
		/// Waits in a routine until the tween has completed or has been killed.
		/// </summary>
		public static IEnumerator WaitForCompletionEnumerator(this Tween tween)
		{
			while (tween.IsActive() && !tween.IsComplete())
				yield return null;
		}

		/// <summary>
		/// Pauses the tween, or plays it on when paused is false; a null tween is left alone.
		/// </summary>
		public static void Pause(this Tween tween, bool paused)
		{
			if (tween == null)
				return;

			if (paused)
				tween.Pause();
			else
				tween.Play();
		}
	}
}
