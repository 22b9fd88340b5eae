using System.Collections.Generic;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Store;
using UnityEngine.Purchasing;

namespace Pelsara.MTF.Analytics.Transactions
{
    /// <summary>
    /// The products of a transaction in the analytics layout: what a store item gives
    /// (virtual currency or an item) or what the player paid in real money.
    /// </summary>
    public class TransactionProducts : Dictionary<string, object>
    {
        public TransactionProducts(StoreItem storeItem)
        {
            var currencyStoreItem = storeItem as CurrencyStoreItem;
            if (currencyStoreItem != null)
            {
                this["virtualCurrencies"] = new List<object> { new Dictionary<string, object> { { "virtualCurrency", new Dictionary<string, object>
                {
                    { "virtualCurrencyName", currencyStoreItem.CurrencyID.Name },
                    // Diamonds are bought with real money; other currencies are earned in play.
                    { "virtualCurrencyType", currencyStoreItem.CurrencyID == CurrencyID.Diamonds ? "PREMIUM" : "GRIND" },
                    { "virtualCurrencyAmount", currencyStoreItem.Amount },
                } } } };
            }
            else
            {
                this["items"] = new List<object> { new Dictionary<string, object> { { "item", new Dictionary<string, object>
                {
                    { "itemName", storeItem.Name },
                    { "itemType", storeItem.AnalyticItemType },
                    { "itemAmount", 1 },
                } } } };
            }
        }

        /// <summary>
        /// The amount is sent in minor units, e.g. 1.99 EUR as 199.
        /// </summary>
        public TransactionProducts(ProductMetadata productMetadata)
        {
            this["realCurrency"] = new Dictionary<string, object>
            {
                { "realCurrencyType", productMetadata.isoCurrencyCode },
                { "realCurrencyAmount", (int)decimal.Round(productMetadata.localizedPrice * 100) },
            };
        }
    }
}
