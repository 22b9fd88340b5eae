/*
 * Tuning values for the whole game, read from a single record. The sheet asset is loaded lazily
 * from Resources. Each nested static class groups the getters for one column prefix. Every getter
 * goes through Record, which indexes row 0 of Instance on each access, so no value is cached here
 * apart from the asset itself.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Values used across the game code: one record, read in groups named after the column prefixes, so
	/// GeneralSheet.Hints.ShowDuration reads the column "Hints.ShowDuration".
	/// </summary>
	[CreateAssetMenu(menuName = "Sheets/GeneralSheet", fileName = "GeneralSheet")]
	public class GeneralSheet : Sheet<GeneralRecord>
	{
		private static GeneralSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "General"; } }
		/// <summary>
		/// The sheet is transposed, unlike the per-item sheets, which keep one record per row.
		/// </summary>
		public override bool IsTransposed { get { return true; } }

		public static GeneralSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<GeneralSheet>(typeof(GeneralSheet).Name);
					// A missing asset only logs this warning. Instance then returns null and
					// loading is tried again next time, but Record would throw when it indexes the
					// null sheet.
					if (instance == null)
						Debug.LogWarning("There is no GeneralSheet asset, or it is not located in resources");
				}
				return instance;
			}
		}

		/// <summary>
		/// Every getter below reads record 0, so the sheet needs at least one record, and any later
		/// records are never read.
		/// </summary>
		private static GeneralRecord Record { get { return Instance[0]; } }

		/// <summary>
		/// The sheet's date text read as UTC.
		/// </summary>
		public static DateTime Christmas2018EndDate { get { return new DateTimeUnity(Record.Christmas2018EndDate); } }

		/// <summary>
		/// These classes only forward fields of the record. They add no defaults, clamping or
		/// checks, so a sheet value reaches callers unchanged.
		/// </summary>
		public static class Hints
		{
			public static float ShowInterval { get { return Record.HintsShowInterval; } }
			public static float ShowDuration { get { return Record.HintsShowDuration; } }
			public static float MaximumHungerValue { get { return Record.HintsMaximumHungerValue; } }
			public static float ChanceExponent { get { return Record.HintsChanceExponent; } }
		}

		public static class Droppings
		{
			public static float RespawnDuration { get { return Record.DroppingsRespawnDuration; } }
		}

		public static class Eating
		{
			/// <summary>
			/// Eating intervals are whole minutes, while Gift's wait below is a float in hours; a
			/// change of unit has to go through the column and its readers together.
			/// </summary>
			public static int RequestFoodIntervalMinutes { get { return Record.EatingRequestFoodIntervalMinutes; } }
			public static int AteRequestedFoodIntervalMinutes { get { return Record.EatingAteRequestedFoodIntervalMinutes; } }
			public static int RequestFoodXLevelsAbove { get { return Record.EatingRequestFoodXLevelsAbove; } }
		}

		public static class Gift
		{
			/// <summary>
			/// Hours as a float, so a value of 1.5 stands for ninety minutes between gifts.
			/// </summary>
			public static float TimeBetweenGiftsInHours { get { return Record.GiftTimeBetweenGiftsInHours; } }
			public static int CoinsPerGiftBracket1 { get { return Record.GiftCoinsPerGiftBracket1; } }
			public static int CoinsPerGiftBracket2 { get { return Record.GiftCoinsPerGiftBracket2; } }
			public static int CoinsPerGiftBracket3 { get { return Record.GiftCoinsPerGiftBracket3; } }
		}

		public static class Happiness
		{
			public static float IncreasePerTap { get { return Record.HappinessIncreasePerTap; } }
			public static float IncreasePerRubSecond { get { return Record.HappinessIncreasePerRubSecond; } }
		}

		public static class Telegraphing
		{
			public static float Threshold { get { return Record.TelegraphingThreshold; } }
		}

		public static class CurrencyConversion
		{
			public static float DiamondToCoin { get { return Record.CurrencyConversionDiamondToCoin; } }
		}

		public static class Notifications
		{
			/// <summary>
			/// The come-back duration and the daily challenge warning are given in hours, as their
			/// names state. The four thresholds between them are floats whose scale is set by the
			/// code that compares them.
			/// </summary>
			public static float ComeBackDurationInHours { get { return Record.NotificationsComeBackDurationInHours; } }
			public static float HungerThreshold { get { return Record.NotificationsHungerThreshold; } }
			public static float SleepThreshold { get { return Record.NotificationsSleepThreshold; } }
			public static float UrgencyThreshold { get { return Record.NotificationsUrgencyThreshold; } }
			public static float HappinessThreshold { get { return Record.NotificationsHappinessThreshold; } }
			public static float DailyChallengeWarningInHours { get { return Record.NotificationsDailyChallengeWarningInHours; } }
		}

		public static class StarterPack
		{
			public static int MaxDaysShown { get { return Record.StarterPackMaxDaysShown; } }
		}

		public static class Tamatown
		{
			/// <summary>
			/// Tamatown's three timings are ints, while the thought fraction below is a float.
			/// </summary>
			public static int TimeBeforeShowingThoughts { get { return Record.TamatownTimeBeforeShowingThoughts; } }
			public static int TimeBetweenThoughts { get { return Record.TamatownTimeBetweenThoughts; } }
			public static int ThoughtShowDuration { get { return Record.TamatownThoughtShowDuration; } }
			public static float MainTamaThoughtFraction { get { return Record.TamatownMainTamaThoughtFraction; } }
			public static int ItemThoughtAvailableWithinXLevels { get { return Record.TamatownItemThoughtAvailableWithinXLevels; } }
		}
	}
}
