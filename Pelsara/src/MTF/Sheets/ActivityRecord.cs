using System;

using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Row of the activities worksheet, keyed by an ActivityID enum value parsed from the sheet.
	/// </summary>
	[Serializable]
	public class ActivityRecord
	{
		/// <summary>
		/// Primary key; a cell that does not match an ActivityID name will not map.
		/// </summary>
		[SerializeField, Column(Name = "ActivityID", IsPrimaryKey = true)]
		Pelsara.MTF.Activities.ActivityID activityID;
		[SerializeField, Column(Name = "Coin Gain")]
		int coinGain;
		[SerializeField, Column(Name = "XP Gain")]
		float xPGain;
		/// <summary>
		/// Threshold on a stat value; only the name and type are shown here.
		/// </summary>
		[SerializeField, Column(Name = "Allowed When Stat Value Below")]
		float allowedWhenStatValueBelow;
		/// <summary>
		/// The minimum and cost columns are raw sheet values, and this record does not apply them.
		/// </summary>
		[SerializeField, Column(Name = "Minimum Sleepiness")]
		float minimumSleepiness;
		[SerializeField, Column(Name = "Minimum Urgency")]
		float minimumUrgency;
		[SerializeField, Column(Name = "Minimum Hunger")]
		float minimumHunger;
		[SerializeField, Column(Name = "Sleepiness Cost")]
		float sleepinessCost;
		[SerializeField, Column(Name = "Urgency Cost")]
		float urgencyCost;
		[SerializeField, Column(Name = "Hunger Cost")]
		float hungerCost;
		[SerializeField, Column(Name = "Dirty Cost")]
		float dirtyCost;
		
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.activityID"/> value of the current activities record.
		/// </summary>
		public Pelsara.MTF.Activities.ActivityID ActivityID { get { return this.activityID; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.coinGain"/> value of the current activities record.
		/// </summary>
		public int CoinGain { get { return this.coinGain; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.xPGain"/> value of the current activities record.
		/// </summary>
		public float XPGain { get { return this.xPGain; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.allowedWhenStatValueBelow"/> value of the current activities record.
		/// </summary>
		public float AllowedWhenStatValueBelow { get { return this.allowedWhenStatValueBelow; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.minimumSleepiness"/> value of the current activities record.
		/// </summary>
		public float MinimumSleepiness { get { return this.minimumSleepiness; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.minimumUrgency"/> value of the current activities record.
		/// </summary>
		public float MinimumUrgency { get { return this.minimumUrgency; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.minimumHunger"/> value of the current activities record.
		/// </summary>
		public float MinimumHunger { get { return this.minimumHunger; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.sleepinessCost"/> value of the current activities record.
		/// </summary>
		public float SleepinessCost { get { return this.sleepinessCost; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.urgencyCost"/> value of the current activities record.
		/// </summary>
		public float UrgencyCost { get { return this.urgencyCost; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.hungerCost"/> value of the current activities record.
		/// </summary>
		public float HungerCost { get { return this.hungerCost; } }
		/// <summary>
		/// Reference to the <see cref="ActivitiesSheet.Record.dirtyCost"/> value of the current activities record.
		/// </summary>
		public float DirtyCost { get { return this.dirtyCost; } }
	}
}
