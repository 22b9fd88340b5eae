/*
 * Ad reward rows loaded from a sheet asset. Each row chooses its icon, its text and how it is
 * granted by its reward type. The sheet picks one row at random, with equal chance, after a
 * watched ad.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.AdRewards;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using UnityEngine;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// One reward a watched ad can give: an amount of coins, diamonds or one food item.
	/// </summary>
	[Serializable]
	public class AdRewardRecord
	{
		[SerializeField, Column(Name = "RewardType")]
		private AdRewardType rewardType;
		[SerializeField, Column(Name = "Amount")]
		private int amount;
		[SerializeField, Column(Name = "FoodItem")]
		private FoodItem foodItem;

		public AdRewardType RewardType { get { return rewardType; } }
		public int Amount { get { return amount; } }
		public FoodItem FoodItem { get { return foodItem; } }

		/// <summary>
		/// Any type other than Diamonds maps to coins, so Food rows get Coins here too. The Food
		/// branches below never read this value.
		/// </summary>
		private CurrencyID CurrencyID { get { return rewardType == AdRewardType.Diamonds ? CurrencyID.Diamonds : CurrencyID.Coins; } }

		public ILoadableTexture GUITexture { get { return rewardType == AdRewardType.Food ? foodItem.GUITexture : CurrencyID.GUITexture; } }

		public string Description
		{
			// For example, a Food row with amount 3 reads "3 x " followed by the food's display
			// name. Currency rows use the currency's localized gain text instead.
			get { return rewardType == AdRewardType.Food ? amount + " x " + foodItem.DisplayName : CurrencyID.GetLocalizedGainTextWithAmount(amount); }
		}

		public void ObtainReward()
		{
			// Food adds to the item's inventory count; coins and diamonds go through the
			// currency's Add.
			if (rewardType == AdRewardType.Food)
				foodItem.ItemInInventory.Add(amount);
			else
				CurrencyID.Add(amount);
		}
	}

	/// <summary>
	/// The rewards of watched ads; each ad draws one of them with equal chance.
	/// </summary>
	[CreateAssetMenu(menuName = "Sheets/AdRewardsSheet", fileName = "AdRewardsSheet")]
	public class AdRewardsSheet : Sheet<AdRewardRecord>
	{
		private static AdRewardsSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "AdRewards"; } }
		public override bool IsTransposed { get { return false; } }

		public static AdRewardsSheet Instance
		{
			get
			{
				// The asset is loaded lazily by the class name. If none is found, instance stays
				// null and the load is tried again on the next access.
				if (instance == null)
					instance = Resources.Load<AdRewardsSheet>(typeof(AdRewardsSheet).Name);
				return instance;
			}
		}

		public AdRewardRecord Random()
		{
			// The int Range excludes its upper bound, so with Count 4 the indexes 0 to 3 each come
			// up with chance one in four.
			return this[UnityEngine.Random.Range(0, Count)];
		}
	}
}
