using System;
using Pelsara.MTF.Sheets;
using UnityEngine;

namespace Pelsara.MTF.Currencies
{
	/// <summary>
	/// An amount of one currency.
	/// </summary>
	[Serializable]
	public class Price
	{
		[SerializeField]
		private CurrencyID currencyID;
		[SerializeField]
		private int amount;

		public CurrencyID CurrencyID { get { return currencyID; } }
		public int Amount { get { return amount; } }

		/// <summary>
		/// True while the player holds at least the amount.
		/// </summary>
		public bool CanBePaid { get { return currencyID.PlayerAmount.Value >= amount; } }

		public static Price Currency(CurrencyID currencyID, int amount)
		{
			return new Price { currencyID = currencyID, amount = amount };
		}

		/// <summary>
		/// The diamonds worth the coins at the sheet's rate, rounded up: 180 coins at 100 coins a diamond cost 2.
		/// </summary>
		public static Price ToDiamonds(int coins)
		{
			return Currency(CurrencyID.Diamonds, Mathf.CeilToInt(coins / GeneralSheet.CurrencyConversion.DiamondToCoin));
		}
	}
}
