/*
 * Reports a "takeMoment" event: the same moment identity fields as ShowMomentEvent, plus the
 * number of tries and three flags for sharing, duplicating and replacing.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class TakeMomentEvent : AnalyticsEvent
    {
        public TakeMomentEvent(
            string momentID,
            string itemName,
            string momentCharacter,
            int momentNumber,
            int tries,
            bool share,
            bool duplicate,
            bool replace
        ) : base("takeMoment")
        {
            AddParam("momentID", momentID);
            AddParam("itemName", itemName);
            AddParam("momentCharacter", momentCharacter);
            AddParam("momentNumber", momentNumber);
            // tries is an int supplied by the caller; zero or negative values are not rejected
            // here.
            AddParam("tries", tries);
            // share, duplicate and replace are independent flags, and the code allows any
            // combination, including all three set to true.
            AddParam("share", share);
            AddParam("duplicate", duplicate);
            AddParam("replace", replace);
        }

        public static void Send(
            string momentID,
            string itemName,
            string momentCharacter,
            int momentNumber,
            int tries,
            bool share,
            bool duplicate,
            bool replace
        ) {
            // Send forwards all eight values to the constructor in order.
            TakeMomentEvent takeMoment = new TakeMomentEvent(
                momentID,
                itemName,
                momentCharacter,
                momentNumber,
                tries,
                share,
                duplicate,
                replace
            );
            takeMoment.SendInternal();
        }
    }
}
