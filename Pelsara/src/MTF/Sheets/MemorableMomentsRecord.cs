/*
 * One row of the memorable moments sheet: the currency and amount a moment rewards and the price
 * of a hint. Unity's serializer fills the fields, and the getter-only properties are the only way
 * to read them.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Memories;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Reward and hint price of one memorable moment.
	/// </summary>
	[Serializable]
	public class MemorableMomentsRecord
	{
		/// <summary>
		/// Each Column attribute ties its field to the sheet column with that header; this column
		/// is marked as the row's primary key.
		/// </summary>
		[SerializeField, Column(Name = "MemorableMoment", IsPrimaryKey = true)]
		MemorableMoment memorableMoment;
		[SerializeField, Column(Name = "Reward CurrencyID")]
		CurrencyID rewardCurrencyID;
		/// <summary>
		/// Counted in the currency that rewardCurrencyID names.
		/// </summary>
		[SerializeField, Column(Name = "Reward Amount")]
		int rewardAmount;
		/// <summary>
		/// Price in diamonds.
		/// </summary>
		[SerializeField, Column(Name = "Hint Cost")]
		int hintCost;

		public MemorableMoment MemorableMoment { get { return this.memorableMoment; } }
		public CurrencyID RewardCurrencyID { get { return this.rewardCurrencyID; } }
		public int RewardAmount { get { return this.rewardAmount; } }
		public int HintCost { get { return this.hintCost; } }
	}
}
