/*
 * A food the player can buy and unlock, whose unlock level, skip cost, category, price and ad rule
 * all come from its row in FoodSheet. Record caches that row, and the overridden members read it
 * from there. The static helpers pick a random food from Values that meets a condition, and Values
 * and the named foods are fetched by key and cached like the food categories.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Items;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Store;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Food
{
	/// <summary>
	/// A food the pet eats, priced and unlocked by its row in the food sheet.
	/// </summary>
	public class FoodItem : LevelUnlockableItem
	{
		[SerializeField]
		private Sprite icon;

		[NonSerialized]
		private PreloadedTexture guiTexture;
		[NonSerialized]
		private FoodRecord record;

		private FoodRecord Record
		{
			get
			{
				// Once sheets have been downloaded, the row is fetched again on every read, so a
				// newer sheet replaces the cached one; before that, the first row found is kept.
				if (record == null || SheetDownloader.HasDownloadedSheets)
					record = FoodSheet.Instance[this];
				return record;
			}
		}

		protected override IItemRecord ItemRecord { get { return Record; } }

		public override ILoadableTexture GUITexture { get { return guiTexture ?? (guiTexture = new PreloadedTexture(icon)); } }

		public override int UnlocksAtLevel { get { return Record.UnlocksAtLevel; } }

		protected override int SkipRequirementDiamonds { get { return Record.SkipRequirementCost; } }

		public FoodCategory FoodCategory { get { return Record.FoodCategory; } }

		/// <summary>
		/// Subscribers pay the subscriber cost, everyone else the sheet cost.
		/// </summary>
		public override Price Price
		{
			// Non-subscribers get BasePrice from the base class.
			get { return IsSubscribed ? Price.Currency(Record.CurrencyID, Record.SubscriberCost) : BasePrice; }
		}

		/// <summary>
		/// Food the sheet gives away for watching an ad; subscribers buy it without one.
		/// </summary>
		public bool ShouldWatchAdToBuy { get { return Record.WatchAdToBuy && !IsSubscribed; } }

		/// <summary>
		/// Subscribed means owning the forever subscription store item.
		/// </summary>
		private static bool IsSubscribed { get { return StoreItem.MySubscriptionForever.IsOwned; } }

		public static FoodItem GetRandomUnlockedFoodItem()
		{
			return GetRandom(f => !f.IsLocked && !f.IsDisabled);
		}

		public static FoodItem GetRandomFoodFromCategory(FoodCategory foodCategory)
		{
			// Matches on category alone, so locked or disabled foods can be picked.
			return GetRandom(f => f.FoodCategory == foodCategory);
		}

		/// <summary>
		/// Null when no food matches.
		/// </summary>
		private static FoodItem GetRandom(Predicate<FoodItem> match)
		{
			var matches = new List<FoodItem>();
			for (int i = 0; i < Values.Count; i++)
			{
				if (match(Values[i]))
					matches.Add(Values[i]);
			}
			// Range with ints leaves out the upper bound: with three matches the index is 0, 1 or
			// 2.
			return matches.Count == 0 ? null : matches[UnityEngine.Random.Range(0, matches.Count)];
		}

		private static FoodItems values;
		public static FoodItems Values
		{
			get
			{
				if (values == null) values = (FoodItems)EnumRegistry.GetEnum("c74df4d3d2f84519b8ab82bcdb087f84");
				return values;
			}
		}

		private static FoodItem apple;
		public static FoodItem Apple
		{
			get
			{
				if (apple == null && Values != null) apple = (FoodItem)Values.GetEnumItem("cdf7a1597acf4c4cafa7dec27b72a6e1");
				return apple;
			}
		}

		private static FoodItem tortilla;
		public static FoodItem Tortilla
		{
			get
			{
				if (tortilla == null && Values != null) tortilla = (FoodItem)Values.GetEnumItem("e503446731804cc08433c27b7f4cb406");
				return tortilla;
			}
		}
	}
}
