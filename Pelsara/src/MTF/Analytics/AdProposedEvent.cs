/*
 * Reports an "adProposed" event holding only the ad identifier and placement string, both passed
 * through unchanged; no ad type is recorded by this event.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class AdProposedEvent : AnalyticsEvent
    {
        public AdProposedEvent(
            string adID,
            string adPlacement
        ) : base("adProposed")
        {
            AddParam("adID", adID);
            AddParam("adPlacement", adPlacement);
        }

        public static void Send(
            string adID,
            string adPlacement
        ) {
            AdProposedEvent adProposed = new AdProposedEvent(
                adID,
                adPlacement
            );
            adProposed.SendInternal();
        }
    }
}
