using System;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.Activities
{
	/// <summary>
	/// Something the pet does, such as eating or sleeping: it fills its stat, costs other stats and pays coins and
	/// XP, all as set in the activity sheet.
	/// </summary>
	public class ActivityID : EnumItem
	{
		[SerializeField]
		private StatType statType;
		[SerializeField]
		private CaringEvent.ActionName analyticsActionName;

		[NonSerialized]
		private ActivityRecord record;

		public event Action OnPerformed;

		private ActivityRecord Record
		{
			get
			{
				if (record == null || SheetDownloader.HasDownloadedSheets)
					record = ActivitySheet.Instance[this];
				return record;
			}
		}

		/// <summary>
		/// The stat the activity fills.
		/// </summary>
		public StatType StatType { get { return statType; } }
		public CaringEvent.ActionName AnalyticsActionName { get { return analyticsActionName; } }

		/// <summary>
		/// False while the activity's own stat is at or above the sheet's limit, or another stat is below its minimum.
		/// With feedback, the stat in the way dispatches its blocking event.
		/// </summary>
		public bool CheckIfCanPerform(bool showFeedback = true)
		{
			if (DevelopmentSettings.AlwaysAllowAnyActivity)
				return true;

			StatType blockingStat = FindBlockingStat();
			if (blockingStat == null)
				return true;

			if (showFeedback)
				blockingStat.DispatchBlockingEvent();
			return false;
		}

		private StatType FindBlockingStat()
		{
			if (statType != null && statType.Value >= Record.AllowedWhenStatValueBelow)
				return statType;
			if (StatType.Sleepiness.Value < Record.MinimumSleepiness)
				return StatType.Sleepiness;
			if (StatType.Urgency.Value < Record.MinimumUrgency)
				return StatType.Urgency;
			if (StatType.Hunger.Value < Record.MinimumHunger)
				return StatType.Hunger;
			return null;
		}

		/// <summary>
		/// Adds the amount to the activity's stat, takes the sheet's costs from the other stats, pays the sheet's coins
		/// and XP and reports the activity, each step unless an option skips it. Nothing happens when the activity
		/// cannot be performed.
		/// </summary>
		public ActivityPerformResult Perform(float amount, ActivityPerformOptions options)
		{
			if ((options & ActivityPerformOptions.SkipCanPerformCheck) == 0 && !CheckIfCanPerform())
				return new ActivityPerformResult(false, 0);

			float valueBefore = statType != null ? statType.Value : 0f;
			if (statType != null && (options & ActivityPerformOptions.IgnoreActualGain) == 0)
				statType.SetValue(valueBefore + amount);

			StatType.Sleepiness.Decrease(Record.SleepinessCost);
			StatType.Urgency.Decrease(Record.UrgencyCost);
			StatType.Hunger.Decrease(Record.HungerCost);
			StatType.Dirty.Decrease(Record.DirtyCost);

			int coins = 0;
			if ((options & ActivityPerformOptions.IgnoreRewards) == 0)
			{
				coins = Record.CoinGain;
				CurrencyID.Coins.Add(coins);
				PlayerData.Instance.AddXP(Record.XPGain);
			}

			if ((options & ActivityPerformOptions.SkipSendingAnalytics) == 0)
				CaringEvent.Send(analyticsActionName, valueBefore, statType != null ? statType.Value : 0f);
			if ((options & ActivityPerformOptions.SkipSavingPlayerData) == 0)
				Services.SaveFileService.SetDirty();

			if (OnPerformed != null)
				OnPerformed();
			return new ActivityPerformResult(true, coins);
		}

		private static ActivityIDs values;
		public static ActivityIDs Values
		{
			get
			{
				if (values == null) values = (ActivityIDs)EnumRegistry.GetEnum("e9b62fa6017e4e6ba5726410fd873162");
				return values;
			}
		}

		private static ActivityID eating;
		public static ActivityID Eating
		{
			get
			{
				if (eating == null && Values != null) eating = (ActivityID)Values.GetEnumItem("6ca23a9c856a4fdc934a17a37b3e021f");
				return eating;
			}
		}

		private static ActivityID sleeping;
		public static ActivityID Sleeping
		{
			get
			{
				if (sleeping == null && Values != null) sleeping = (ActivityID)Values.GetEnumItem("262e42abc73f4be1a7195d2e86f5ac39");
				return sleeping;
			}
		}

		private static ActivityID petting;
		public static ActivityID Petting
		{
			get
			{
				if (petting == null && Values != null) petting = (ActivityID)Values.GetEnumItem("bf8e10e6ad0248dc9cf570651ca208d7");
				return petting;
			}
		}

		private static ActivityID pooping;
		public static ActivityID Pooping
		{
			get
			{
				if (pooping == null && Values != null) pooping = (ActivityID)Values.GetEnumItem("83cc2e6472394dd08668e3dbf692d570");
				return pooping;
			}
		}

		private static ActivityID playing;
		public static ActivityID Playing
		{
			get
			{
				if (playing == null && Values != null) playing = (ActivityID)Values.GetEnumItem("9703d6eb7aab4ac9bbcf8b3f4f5a1f4b");
				return playing;
			}
		}

		private static ActivityID cleanupDropping;
		public static ActivityID CleanupDropping
		{
			get
			{
				if (cleanupDropping == null && Values != null) cleanupDropping = (ActivityID)Values.GetEnumItem("b7b748038eed4c6fa0928b6fd689f6db");
				return cleanupDropping;
			}
		}
	}

	[CreateAssetMenu(menuName = "Database/ActivityIDs", fileName = "ActivityIDs")]
	public class ActivityIDs : Enum<ActivityID>
	{
	}
}
