/*
 * Reports a "showMoment" event with the moment ID, item name, character and moment number, the
 * same first four keys that TakeMomentEvent sends.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class ShowMomentEvent : AnalyticsEvent
    {

        public ShowMomentEvent(
            string momentID,
            string itemName,
            string momentCharacter,
            int momentNumber
        ) : base("showMoment")
        {
            AddParam("momentID", momentID);
            AddParam("itemName", itemName);
            AddParam("momentCharacter", momentCharacter);
            // momentNumber is the only numeric field, and it is sent as given with no range check.
            AddParam("momentNumber", momentNumber);
        }

        public static void Send(
            string momentID,
            string itemName,
            string momentCharacter,
            int momentNumber
        ) {
            ShowMomentEvent showMoment = new ShowMomentEvent(
                momentID,
                itemName,
                momentCharacter,
                momentNumber
            );
            showMoment.SendInternal();
        }
    }
}
