using UnityEngine;

namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Wraps the name of a state of the pet's Animator controller, hashed once.
	/// </summary>
	public partial class TamagotchiAnimatorState
	{
		private readonly string stateName;
		private readonly int stateHash;

		public TamagotchiAnimatorState(string stateName)
		{
			this.stateName = stateName;
			stateHash = Animator.StringToHash(stateName);
		}

		public string StateName
		{
			get { return stateName; }
		}

		public int StateHash
		{
			get { return stateHash; }
		}
	}
}
