/*
 * Listens to every payment in any currency, passes on only those in the record's currency, and
 * adds the paid amount as progress.
 */
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Counts the amount of the currency the player pays.
	/// </summary>
	[EnumItem("SpendCurrency")]
	public class SpendCurrencyObjective : IncrementalObjective
	{
		[SerializeField]
		private CurrencyID currencyID;

		public SpendCurrencyObjective(ObjectiveRecord record)
			: base(record)
		{
			currencyID = record.CurrencyID;
		}

		public override string AnalyticsName => nameof(SpendCurrencyObjective) + "-" + currencyID.Name + "-" + RequiredCount;

		protected override void SubscribeToEvents()
		{
			Currencies.Currencies.OnPaidEvent += OnPaid;
		}

		protected override void UnsubscribeFromEvents()
		{
			Currencies.Currencies.OnPaidEvent -= OnPaid;
		}

		private void OnPaid(Price price)
		{
			// A 30-coin price on a coins objective adds 30; a price in any other currency adds
			// nothing.
			if (price.CurrencyID == currencyID)
				IncreaseProgress(price.Amount);
		}
	}
}
