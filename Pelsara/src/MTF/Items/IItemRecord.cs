/*
 * Shared sheet columns for items: currency, cost and starting owned count.
 */
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Currencies;

namespace Pelsara.MTF.Items {
	[SharedColumnSet]
		public interface IItemRecord {
			CurrencyID CurrencyID { get; }

			int Cost { get;}

			int InitialOwnedCount { get; }
		}
}
