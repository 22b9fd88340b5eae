/*
 * A ScriptableObject that holds weighted random reward entries. On first access it builds a
 * RandomList from the serialized entries, and it reuses that list after that.
 */
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Rewards;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018.Rewards
{
	[CreateAssetMenu(fileName = "Tree Rewards", menuName = "Pelsara/Tamagotchi/Christmas/CreateRewardRandomSO")]
	public class ChristmasGift2018RewardRandom : ScriptableObject
	{
		[SerializeField]
		private List<ChristmasGift2018RewardDataRandom> rewardData;

		private RandomList<ChristmasGift2018RewardData> rewardDataRandom;

		/// <summary>
		/// The list is built lazily once, so later changes to rewardData are not picked up while
		/// rewardDataRandom stays set.
		/// </summary>
		public RandomList<ChristmasGift2018RewardData> RewardData
		{
			get
			{
				if (rewardDataRandom == null)
				{
					GenerateRewardDataRandom();
				}
				return rewardDataRandom;
			}
		}

		private void GenerateRewardDataRandom()
		{
			rewardDataRandom = new RandomList<ChristmasGift2018RewardData>();
			foreach (ChristmasGift2018RewardDataRandom rewardDatum in rewardData)
			{
				// Each entry is added with its own Chance as its weight.
				rewardDataRandom.Add(rewardDatum, rewardDatum.Chance);
			}
		}
	}
	/// <summary>
	/// A reward entry plus a chance value, which serves as its weight in the random list.
	/// </summary>
	[System.Serializable]
	public class ChristmasGift2018RewardDataRandom : ChristmasGift2018RewardData
	{
		[SerializeField]
		private float chance;

		public float Chance => chance;

		public ChristmasGift2018RewardDataRandom(EnumItem item, int amount)
			: base(item, amount)
		{
		}

		public override string ToString()
		{
			// Appends the chance to the base text, e.g. "Item: X || Amount: 3 || Chance: 0.5".
			return base.ToString() + " || Chance: " + chance;
		}
	}
}
