using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using UnityEngine;

namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// States and triggers used without an Animator act on the active pet's Animator; without a
	/// shown pet they do nothing.
	/// </summary>
	public partial class TamagotchiAnimatorState
	{
		public void Play(float normalizedTime)
		{
			ActiveTamagotchiVisual.Instance.PlayAnimation(this, normalizedTime);
		}

		/// <summary>
		/// The length in seconds of this state on the active pet, read once it plays there (0
		/// before).
		/// </summary>
		public float Length
		{
			get
			{
				Animator animator = ActiveTamagotchiVisual.Instance.Animator;
				if (animator == null)
					return 0f;

				AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
				return info.shortNameHash == stateHash ? info.length : 0f;
			}
		}
	}

	public partial class TamagotchiAnimatorTrigger
	{
		public void Set()
		{
			Animator animator = ActiveTamagotchiVisual.Instance.Animator;
			if (animator != null)
				animator.SetTrigger(this);
		}
	}
}
