/*
 * Reports a "virtualTransaction" event recording how in-game currency and goods moved. It carries
 * an ID, a VirtualTransactionType naming the cause, in and out counts for coins, diamonds, items
 * and food, and names for the item and the food. Send forwards all twelve values in order.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class VirtualTransactionEvent : AnalyticsEvent
    {
        /// <summary>
        /// The members name the cause, but nothing here checks that the amounts fit the chosen
        /// type; buy_food with only coinsOut set is accepted.
        /// </summary>
        public enum VirtualTransactionType
        {
            match_three,
            band_practice,
            planet_hop,
            hide_and_seek,
            basketball,
            doodlepop,
            stack,
            free_gift,
            level_up,
            daily_challenge,
            bathing,
            collect_poo,
            buy_item,
            buy_food,
            buy_house_item,
            memorable_moment,
            speed_sleep,           
            unlock_outfit,
            unlock_food,
            unlock_townitem,
            unlock_houseitem,
            fill_coins,
            iap,
            evolution, 
            continue_game
        }

        /// <summary>
        /// The eight int parameters sit in adjacent In and Out pairs, so swapping the two arguments
        /// of a pair compiles without error.
        /// </summary>
        public VirtualTransactionEvent(
            string virtualTransactionID,
            VirtualTransactionType virtualTransactionType,
            int coinsIn,
            int coinsOut,
            int diamondsIn,
            int diamondsOut,
            int itemIn,
            int itemOut,
            string itemName,
            int foodIn,
            int foodOut,
            string foodName
        ) : base("virtualTransaction") {
            AddParam("virtualTransactionID", virtualTransactionID);
            AddParam("virtualTransactionType", virtualTransactionType);
            // Each resource has separate In and Out counts and no net value is computed; earning
            // 50 coins and spending 20 is sent as coinsIn 50 and coinsOut 20, not as +30.
            AddParam("coinsIn", coinsIn);
            AddParam("coinsOut", coinsOut);
            AddParam("diamondsIn", diamondsIn);
            AddParam("diamondsOut", diamondsOut);
            AddParam("itemIn", itemIn);
            AddParam("itemOut", itemOut);
            // itemName and foodName are sent even when the matching counts are zero, so null or
            // empty names pass through unchanged.
            AddParam("itemName", itemName);
            AddParam("foodIn", foodIn);
            AddParam("foodOut", foodOut);
            AddParam("foodName", foodName);
        }

        public static void Send(
            string virtualTransactionID,
            VirtualTransactionType virtualTransactionType,
            int coinsIn,
            int coinsOut,
            int diamondsIn,
            int diamondsOut,
            int itemIn,
            int itemOut,
            string itemName,
            int foodIn,
            int foodOut,
            string foodName
        ) {
            VirtualTransactionEvent virtualTransaction = new VirtualTransactionEvent(
                virtualTransactionID,
                virtualTransactionType,
                coinsIn,
                coinsOut,
                diamondsIn,
                diamondsOut,
                itemIn,
                itemOut,
                itemName,
                foodIn,
                foodOut,
                foodName 
            );
            virtualTransaction.SendInternal();
        }
    }
}
