/*
 * Describes one row of video gift rewards as a serializable record. Its private fields are filled
 * from named sheet columns and exposed through read-only properties. Unlike the other records
 * here, it marks no primary-key column and has no sheet class in this file. Each row holds three
 * food reward slots with counts, plus coins, diamonds, a chance value, a jackpot flag and a wheel
 * order.
 */
namespace Pelsara.MTF.Sheets
{
	using MTF.Gameplay.Food;
	using Framework.Enums;
	using Framework.Sheets;
	using UnityEngine;
	using Framework.Attributes;

	[System.Serializable]
	public class VideoGiftRewardsRecord
	{
		/// <summary>
		/// Each FoodItemRewardN pairs with the FoodItemCountN of the same number; the three pairs
		/// are separate columns.
		/// </summary>
		[SerializeField, Column(Name = "FoodItemReward1")]
		private FoodItem foodItemReward1;
		public FoodItem FoodItemReward1
		{
			get
			{
				return this.foodItemReward1;
			}
		}
		
		[SerializeField, Column(Name = "FoodItemCount1")]
		private int foodItemCount1;
		public int FoodItemCount1
		{
			get
			{
				return this.foodItemCount1;
			}
		}
		
		[SerializeField, Column(Name = "FoodItemReward2")]
		private FoodItem foodItemReward2;
		public FoodItem FoodItemReward2
		{
			get
			{
				return this.foodItemReward2;
			}
		}
		
		[SerializeField, Column(Name = "FoodItemCount2")]
		private int foodItemCount2;
		public int FoodItemCount2
		{
			get
			{
				return this.foodItemCount2;
			}
		}
		
		[SerializeField, Column(Name = "FoodItemReward3")]
		private FoodItem foodItemReward3;
		public FoodItem FoodItemReward3
		{
			get
			{
				return this.foodItemReward3;
			}
		}
		
		[SerializeField, Column(Name = "FoodItemCount3")]
		private int foodItemCount3;
		public int FoodItemCount3
		{
			get
			{
				return this.foodItemCount3;
			}
		}
		
		[SerializeField, Column(Name = "Coins")]
		private int coins;
		public int Coins
		{
			get
			{
				return this.coins;
			}
		}
		
		[SerializeField, Column(Name = "Diamonds")]
		private int diamonds;
		public int Diamonds
		{
			get
			{
				return this.diamonds;
			}
		}
		
		/// <summary>
		/// A float kept exactly as read; this class does no normalising or range check on it.
		/// </summary>
		[SerializeField, Column(Name = "Chance")]
		private float chance;
		public float Chance
		{
			get
			{
				return this.chance;
			}
		}
		
		[SerializeField, Column(Name = "IsJackpot")]
		private bool isJackpot;
		public bool IsJackpot
		{
			get
			{
				return this.isJackpot;
			}
		}
		
		/// <summary>
		/// Kept as given; nothing in this class sorts rows by it.
		/// </summary>
		[SerializeField, Column(Name = "WheelOrder")]
		private int wheelOrder;
		public int WheelOrder
		{
			get
			{
				return this.wheelOrder;
			}
		}
	}
}
