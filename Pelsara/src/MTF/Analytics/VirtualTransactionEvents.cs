using System;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Items;

namespace Pelsara.MTF.Analytics
{
    /// <summary>
    /// The virtual transactions the game reports, each as one VirtualTransactionEvent with a new
    /// transaction ID and only its own counts set.
    /// </summary>
    public static class VirtualTransactionEvents
    {
        /// <summary>
        /// Currency gained, in coins or diamonds by the currency given.
        /// </summary>
        public static void SendAddCurrency(VirtualTransactionEvent.VirtualTransactionType type, CurrencyID currencyID, int amount)
        {
            Send(type, currencyID == CurrencyID.Coins ? amount : 0, 0, currencyID == CurrencyID.Diamonds ? amount : 0, 0, 0, string.Empty, 0, string.Empty);
        }

        /// <summary>
        /// Items gained for a price. Food counts as food, any other item as an item.
        /// </summary>
        public static void SendAddItem(VirtualTransactionEvent.VirtualTransactionType type, Item item, int count, Price price)
        {
            int coinsOut = price != null && price.CurrencyID == CurrencyID.Coins ? price.Amount : 0;
            int diamondsOut = price != null && price.CurrencyID == CurrencyID.Diamonds ? price.Amount : 0;
            if (item is FoodItem)
                Send(type, 0, coinsOut, 0, diamondsOut, 0, string.Empty, count, item.Name);
            else
                Send(type, 0, coinsOut, 0, diamondsOut, count, item.Name, 0, string.Empty);
        }

        /// <summary>
        /// The starter pack purchase: its coins, diamonds and pieces of food.
        /// </summary>
        public static void SendStarterPack(int coins, int diamonds, int foodCount)
        {
            Send(VirtualTransactionEvent.VirtualTransactionType.iap, coins, 0, diamonds, 0, 0, string.Empty, foodCount, "starter_pack");
        }

        /// <summary>
        /// Missing coins bought with diamonds.
        /// </summary>
        public static void ConvertCoinsToDiamonds(int coins, int diamonds)
        {
            Send(VirtualTransactionEvent.VirtualTransactionType.fill_coins, coins, 0, 0, diamonds, 0, string.Empty, 0, string.Empty);
        }

        private static void Send(VirtualTransactionEvent.VirtualTransactionType type, int coinsIn, int coinsOut, int diamondsIn, int diamondsOut,
            int itemIn, string itemName, int foodIn, string foodName)
        {
            VirtualTransactionEvent.Send(Guid.NewGuid().ToString(), type, coinsIn, coinsOut, diamondsIn, diamondsOut,
                itemIn, 0, itemName, foodIn, 0, foodName);
        }
    }
}
