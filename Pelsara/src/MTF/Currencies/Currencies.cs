using System;
using System.Collections.Generic;
using Pelsara.MTF.Tools.Observables;
using UnityEngine;

namespace Pelsara.MTF.Currencies
{
	/// <summary>
	/// The player's amounts of every currency, saved with the player data; a currency not held yet reads as zero.
	/// </summary>
	[Serializable]
	public class Currencies
	{
		[SerializeField]
		private List<CurrencyAmount> amounts = new List<CurrencyAmount>();

		/// <summary>
		/// Raised after a successful payment.
		/// </summary>
		public static event Action<Price> OnPaidEvent;

		public IObservableInt this[CurrencyID currencyID]
		{
			get
			{
				for (int i = 0; i < amounts.Count; i++)
				{
					if (amounts[i].CurrencyID == currencyID)
						return amounts[i];
				}

				CurrencyAmount amount = new CurrencyAmount(currencyID);
				amounts.Add(amount);
				return amount;
			}
		}

		/// <summary>
		/// Takes the price from the amount of its currency. Returns false, taking nothing, when too little is held.
		/// </summary>
		public bool Pay(Price price)
		{
			if (!this[price.CurrencyID].Subtract(price.Amount))
				return false;

			if (OnPaidEvent != null)
				OnPaidEvent(price);
			return true;
		}
	}
}
