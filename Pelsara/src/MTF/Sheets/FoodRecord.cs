/*
 * One row of the food worksheet, mapped by column name onto read-only fields. It holds the price
 * and the currency it is paid in, a separate subscriber price and whether buying needs a watched
 * ad. It also holds the XP and hunger gained when the food is eaten, the starting owned count, the
 * unlock level and a skip cost. The record implements IItemRecord.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Items;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Row of the food worksheet, keyed by the food item.
	/// </summary>
	[Serializable]
	public class FoodRecord : IItemRecord
	{
		[SerializeField, Column(Name = "FoodItem", IsPrimaryKey = true)]
		FoodItem foodItem;
		/// <summary>
		/// The strings in Column, spaces included, tie each field to its worksheet column; the
		/// field names play no part in that mapping.
		/// </summary>
		[SerializeField, Column(Name = "FoodCategory")]
		FoodCategory foodCategory;
		[SerializeField, Column(Name = "Watch Ad To Buy")]
		bool watchAdToBuy;
		[SerializeField, Column(Name = "CurrencyID")]
		CurrencyID currencyID;
		[SerializeField, Column(Name = "Cost")]
		int cost;
		[SerializeField, Column(Name = "Subscriber Cost")]
		int subscriberCost;
		[SerializeField, Column(Name = "XP Gain")]
		float xPGain;
		[SerializeField, Column(Name = "Fill Hunger")]
		float fillHunger;
		[SerializeField, Column(Name = "Initial Owned Count")]
		int initialOwnedCount;
		[SerializeField, Column(Name = "UnlocksAtLevel")]
		int unlocksAtLevel;
		[SerializeField, Column(Name = "SkipRequirementCost")]
		int skipRequirementCost;

		/// <summary>
		/// The properties only read their fields. No member of the record changes a value after it
		/// is loaded.
		/// </summary>
		public FoodItem FoodItem { get { return this.foodItem; } }
		public FoodCategory FoodCategory { get { return this.foodCategory; } }
		public bool WatchAdToBuy { get { return this.watchAdToBuy; } }
		public CurrencyID CurrencyID { get { return this.currencyID; } }
		public int Cost { get { return this.cost; } }
		public int SubscriberCost { get { return this.subscriberCost; } }
		public float XPGain { get { return this.xPGain; } }
		/// <summary>
		/// Hunger value added when eaten, on the 0 to 1 stat scale.
		/// </summary>
		public float FillHunger { get { return this.fillHunger; } }
		public int InitialOwnedCount { get { return this.initialOwnedCount; } }
		public int UnlocksAtLevel { get { return this.unlocksAtLevel; } }
		public int SkipRequirementCost { get { return this.skipRequirementCost; } }
	}
}
