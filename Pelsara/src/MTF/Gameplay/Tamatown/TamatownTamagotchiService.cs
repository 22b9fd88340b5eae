using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown
{
	/// <summary>
	/// Fills the town's idle and walking visuals with the player's other unlocked pets. A walking
	/// visual that finishes its sequence gets the next pet. Pets in a memorable moment are left out,
	/// and the pet holding the daily gift is placed first.
	/// </summary>
	[ServiceInterface(Volatile = true)]
	public class TamatownTamagotchiService : SingletonBehaviour<TamatownTamagotchiService>
	{
		[SerializeField] Transform idleVisualsTransform;
		[SerializeField] Transform walkingVisualsTransform;

		readonly List<TamatownTamagotchiVisual> usedVisuals = new List<TamatownTamagotchiVisual>();

		public Transform IdleVisualsTransform { get { return idleVisualsTransform; } }
		public Transform WalkingVisualsTransform { get { return walkingVisualsTransform; } }
		public IList<TamatownTamagotchiVisual> UsedVisuals { get { return usedVisuals.AsReadOnly(); } }

		/// <summary>
		/// Clears every visual and deals the pets out again, idle visuals first.
		/// </summary>
		public void UpdateTamagotchis()
		{
			for (int i = usedVisuals.Count - 1; i >= 0; i--)
				ClearVisual(usedVisuals[i]);

			foreach (Transform parent in new[] { idleVisualsTransform, walkingVisualsTransform })
			{
				foreach (TamatownTamagotchiVisual visual in parent.GetComponentsInChildren<TamatownTamagotchiVisual>(true))
					ShowNextTamagotchi(visual);
			}
		}

		/// <summary>
		/// Takes the pets that have just joined a memorable moment out of the town visuals.
		/// </summary>
		public void RemoveTamasInMomentsOutOfVisuals()
		{
			for (int i = usedVisuals.Count - 1; i >= 0; i--)
			{
				if (usedVisuals[i].CurrentTamagotchiID.IsInMemorableMoment)
					ClearVisual(usedVisuals[i]);
			}
		}

		void ClearVisual(TamatownTamagotchiVisual visual)
		{
			visual.Clear();
			usedVisuals.Remove(visual);
		}

		/// <summary>
		/// Leaves the visual empty when no pet is left for it.
		/// </summary>
		void ShowNextTamagotchi(TamatownTamagotchiVisual visual)
		{
			List<UnlockedTamagotchi> candidates = new List<UnlockedTamagotchi>();
			foreach (UnlockedTamagotchi candidate in PlayerData.Instance.UnlockedTamagotchis)
			{
				TamagotchiID id = candidate.TamagotchiID;
				if (id == TamagotchiID.Egg || id.IsActiveTamagotchi || IsShown(id) || !visual.IsTamagotchiAllowed(id) || id.IsInMemorableMoment)
					continue;

				if (id.IsHoldingGift)
				{
					candidates.Clear();
					candidates.Add(candidate);
					break;
				}

				candidates.Add(candidate);
			}

			if (candidates.Count == 0)
				return;

			// Among the others the pick is random, so the town changes between visits.
			UnlockedTamagotchi next = candidates.Random();
			usedVisuals.Add(visual);
			visual.Show(next, OnWalkingSequenceComplete);
		}

		bool IsShown(TamagotchiID tamagotchiID)
		{
			for (int i = 0; i < usedVisuals.Count; i++)
			{
				if (usedVisuals[i].CurrentTamagotchiID == tamagotchiID)
					return true;
			}

			return false;
		}

		/// <summary>
		/// The visual has cleared itself; it walks again with the next pet, which may be the same one.
		/// </summary>
		void OnWalkingSequenceComplete(TamatownTamagotchiVisual visual)
		{
			usedVisuals.Remove(visual);
			if (this != null && isActiveAndEnabled)
				ShowNextTamagotchi(visual);
		}
	}
}
