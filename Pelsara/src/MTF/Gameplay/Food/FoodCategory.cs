/*
 * A kind of food that knows its localized name, its icon as a texture and its quality. Values
 * fetches the FoodCategories asset from EnumRegistry by key and keeps it; each named category is
 * then fetched from that asset by its own key and kept in a static field. FoodCategories is the
 * asset type that holds the items.
 */
using System;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Food
{
	/// <summary>
	/// A kind of food, such as fruit or sweets; each food item belongs to one.
	/// </summary>
	public class FoodCategory : EnumItem
	{
		[SerializeField, LocalizationKey]
		private string displayNameKey;
		[SerializeField]
		private Sprite icon;
		[SerializeField]
		private FoodQuality foodQuality;

		/// <summary>
		/// Not saved with the asset; made from the icon on the first GUITexture read and reused
		/// after that.
		/// </summary>
		[NonSerialized]
		private PreloadedTexture guiTexture;

		/// <summary>
		/// Looked up through Localize on each read, not kept.
		/// </summary>
		public string DisplayName { get { return displayNameKey.Localize(); } }
		public ILoadableTexture GUITexture { get { return guiTexture ?? (guiTexture = new PreloadedTexture(icon)); } }
		public FoodQuality FoodQuality { get { return foodQuality; } }

		private static FoodCategories values;
		public static FoodCategories Values
		{
			get
			{
				// Only a non-null result is kept, so a failed lookup is tried again on the next
				// read.
				if (values == null) values = (FoodCategories)EnumRegistry.GetEnum("a3f0637c69794a46bae3003e404f7295");
				return values;
			}
		}

		private static FoodCategory fruit;
		public static FoodCategory Fruit
		{
			get
			{
				// Null while Values is null or the key is not found; the other named categories
				// below work the same way.
				if (fruit == null && Values != null) fruit = (FoodCategory)Values.GetEnumItem("9ee92e19f48f44058ed2c93b5e98cdc3");
				return fruit;
			}
		}

		private static FoodCategory vegetables;
		public static FoodCategory Vegetables
		{
			get
			{
				if (vegetables == null && Values != null) vegetables = (FoodCategory)Values.GetEnumItem("34238daf51c743fe8bd691a792b5b00d");
				return vegetables;
			}
		}

		private static FoodCategory meat;
		public static FoodCategory Meat
		{
			get
			{
				if (meat == null && Values != null) meat = (FoodCategory)Values.GetEnumItem("593a179e7cf44ebc9e3068484b04d5f9");
				return meat;
			}
		}

		private static FoodCategory seafood;
		public static FoodCategory Seafood
		{
			get
			{
				if (seafood == null && Values != null) seafood = (FoodCategory)Values.GetEnumItem("75e6b524830e4878ae75ac9f6424e567");
				return seafood;
			}
		}

		private static FoodCategory snacks;
		public static FoodCategory Snacks
		{
			get
			{
				if (snacks == null && Values != null) snacks = (FoodCategory)Values.GetEnumItem("e2316c99ee15467298295c0e818f75d0");
				return snacks;
			}
		}

		private static FoodCategory sweets;
		public static FoodCategory Sweets
		{
			get
			{
				if (sweets == null && Values != null) sweets = (FoodCategory)Values.GetEnumItem("79aaf3243f4347feb1c74abcd8f6320f");
				return sweets;
			}
		}
	}

	/// <summary>
	/// The asset type that Values casts the registry result to.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/FoodCategories", fileName = "FoodCategories")]
	public class FoodCategories : Enum<FoodCategory>
	{
	}
}
