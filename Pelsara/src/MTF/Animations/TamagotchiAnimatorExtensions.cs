using System.Collections;
using UnityEngine;

namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Animator calls that take the wrapped parameter and state names; all work on the base layer.
	/// </summary>
	public static class TamagotchiAnimatorExtensions
	{
		public static void SetValue(this Animator animator, TamagotchiAnimatorBool parameter, bool value)
		{
			animator.SetBool(parameter.ParameterHash, value);
		}

		public static void SetTrigger(this Animator animator, TamagotchiAnimatorTrigger trigger)
		{
			animator.SetTrigger(trigger.ParameterHash);
		}

		public static bool IsCurrentState(this Animator animator, TamagotchiAnimatorState state)
		{
			return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == state.StateHash;
		}

		/// <summary>
		/// Also true while a transition into the state runs.
		/// </summary>
		public static bool IsCurrentOrNextState(this Animator animator, TamagotchiAnimatorState state)
		{
			return animator.IsCurrentState(state) || animator.GetNextAnimatorStateInfo(0).shortNameHash == state.StateHash;
		}

		public static IEnumerator WaitForStateStart(this Animator animator, TamagotchiAnimatorState state)
		{
			while (!animator.IsCurrentState(state))
				yield return null;
		}

		/// <summary>
		/// Plays the state from its start and waits until it has played once through, or another
		/// state has taken over.
		/// </summary>
		public static IEnumerator PlayAndWait(this Animator animator, TamagotchiAnimatorState state)
		{
			animator.Play(state.StateName, 0, 0f);
			while (animator.IsCurrentState(state) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
				yield return null;
		}
	}
}
