using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Activities.Pooping
{
	/// <summary>
	/// The toilet in the bathroom. While the pet sits on it, each tap relieves some urgency; the
	/// tap that empties the need completes the pooping activity with its rewards.
	/// </summary>
	public class PoopingArea : SingletonBehaviour<PoopingArea>
	{
		[SerializeField]
		private float urgencyPerTap = 0.1f;

		/// <summary>
		/// Returns the urgency reached, from 0 to 1, or -1 when the pet does not need to go.
		/// </summary>
		public float Tap()
		{
			Animator animator = ActiveTamagotchiVisual.HasInstance() ? ActiveTamagotchiVisual.Instance.Animator : null;
			if (!ActivityID.Pooping.CheckIfCanPerform())
			{
				if (animator != null)
					animator.SetTrigger(TamagotchiAnimatorParameters.InteractionReject);
				return -1f;
			}

			bool completes = StatType.Urgency.Value + urgencyPerTap >= 1f;
			ActivityPerformOptions options = ActivityPerformOptions.SkipCanPerformCheck;
			if (!completes)
				options |= ActivityPerformOptions.IgnoreRewards | ActivityPerformOptions.SkipSendingAnalytics;
			ActivityID.Pooping.Perform(urgencyPerTap, options);

			float progress = StatType.Urgency.Value;
			if (animator != null)
				animator.SetFloat(TamagotchiAnimatorParameters.PoopingProgress.ParameterHash, progress);
			Events.Game.Activities.Pooping.OnTap.Dispatch(progress);
			return progress;
		}
	}
}
