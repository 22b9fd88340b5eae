/*
 * Serves reward requests from three assets. Tree rewards are fixed and looked up by gift number.
 * Daily and subscriber rewards are drawn at random from weighted lists.
 */
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Tamatown.Christmas2018.Rewards;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018.Rewards
{
	[System.Serializable]
	public class GiftRewards
	{
		[SerializeField]
		private ChristmasGift2018RewardTree treeRewards;
		[SerializeField]
		private ChristmasGift2018RewardRandom dailyRewards;
		[SerializeField]
		private ChristmasGift2018RewardRandom subscriberRewards;

		public ChristmasGift2018RewardData GetTreeReward(int giftNumber)
		{
			// Gift numbers start at 1, so gift 3 reads index 2.
			int index = giftNumber - 1;
			// A number past the list end logs an error and returns zero coins instead; a number of
			// 0 or less gives a negative index, which the list indexer throws on.
			if (index >= treeRewards.RewardData.Count)
			{
				Debug.LogError("Requested index does not exist in reward data");
				return new ChristmasGift2018RewardData(CurrencyID.Coins, 0);
			}

			return treeRewards.RewardData[index];
		}

		public ChristmasGift2018RewardData GetRandomDaily()
		{
			// Weighted by each entry's Chance through the lazily built RandomList.
			return dailyRewards.RewardData.ChooseRandom();
		}

		public ChristmasGift2018RewardData GetRandomSubscriberReward()
		{
			return subscriberRewards.RewardData.ChooseRandom();
		}
	}
}
