using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	/// <summary>
	/// Shows one pet in its costume as a child instance of its prefab and gives access to the
	/// instance's behaviour and animator.
	/// </summary>
	public class TamagotchiVisual : MonoBehaviour
	{
		private GameObject currentPrefab;
		private GameObject currentInstance;
		private TamagotchiBehaviour tamagotchiBehaviour;
		private TamagotchiID currentTamagotchiID;
		private bool allowAudio = true;

		public GameObject CurrentInstance { get { return currentInstance; } }
		public TamagotchiID CurrentTamagotchiID { get { return currentTamagotchiID; } }
		public TamagotchiBehaviour TamagotchiBehaviour { get { return tamagotchiBehaviour; } }
		public Animator Animator { get { return tamagotchiBehaviour != null ? tamagotchiBehaviour.Animator : null; } }

		/// <summary>
		/// Makes a new instance of the pet's prefab in its costume; with keepSameInstance an
		/// instance of the same prefab is kept as it is.
		/// </summary>
		public void Show(ITamagotchiWithCostume tamagotchiWithCostume, bool keepSameInstance = false)
		{
			GameObject prefab = tamagotchiWithCostume.GetPrefab();
			currentTamagotchiID = tamagotchiWithCostume.TamagotchiID;
			if (keepSameInstance && currentInstance != null && prefab == currentPrefab)
				return;

			// Only a shown instance is cleared: a subclass's Clear may need what its first Show makes.
			if (currentInstance != null)
				Clear();
			currentTamagotchiID = tamagotchiWithCostume.TamagotchiID;
			if (prefab == null)
			{
				Debug.LogErrorFormat(this, "No prefab for {0}", currentTamagotchiID);
				return;
			}

			currentPrefab = prefab;
			currentInstance = Instantiate(prefab, transform);
			currentInstance.transform.ResetLocal();
			// Nested prefabs of an inactive visual would only be made on its next Awake.
			foreach (SubPrefab subPrefab in currentInstance.GetComponentsInChildren<SubPrefab>(true))
				subPrefab.Instantiate();

			tamagotchiBehaviour = currentInstance.GetComponentInChildren<TamagotchiBehaviour>(true);
			if (tamagotchiBehaviour != null)
				tamagotchiBehaviour.SetAllowAudio(allowAudio);
		}

		/// <summary>
		/// Removes the shown instance.
		/// </summary>
		public virtual void Clear()
		{
			if (currentInstance != null)
				Destroy(currentInstance);

			currentInstance = null;
			currentPrefab = null;
			tamagotchiBehaviour = null;
			currentTamagotchiID = null;
		}

		public void PlayAnimation(TamagotchiAnimatorState state, float normalizedTime)
		{
			if (Animator != null)
				Animator.Play(state.StateName, 0, normalizedTime);
		}

		public void ResetAnimator()
		{
			if (tamagotchiBehaviour != null)
				tamagotchiBehaviour.ResetAnimator();
		}

		/// <summary>
		/// Kept for later instances too.
		/// </summary>
		public void SetAllowAudio(bool allowAudio)
		{
			this.allowAudio = allowAudio;
			if (tamagotchiBehaviour != null)
				tamagotchiBehaviour.SetAllowAudio(allowAudio);
		}
	}
}
