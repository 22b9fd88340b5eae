/*
 * Reports an "adShown" event with ad identifier, placement and AdType, using the same three
 * parameter keys as AdClickEvent.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class AdShownEvent : AnalyticsEvent
    {
        /// <summary>
        /// This is a separate nested type from AdClickEvent.AdType despite having equal members, so
        /// callers must name the enclosing class.
        /// </summary>
        public enum AdType
        {
            interstitial,
            rewarded,
            banner
        }

        public AdShownEvent(
            string adID,
            string adPlacement,
            AdType adType
        ) : base("adShown")
        {
            AddParam("adID", adID);
            AddParam("adPlacement", adPlacement);
            AddParam("adType", adType);
        }

        public static void Send(
            string adID,
            string adPlacement,
            AdType adType
        ) {
            AdShownEvent adShown = new AdShownEvent(
                adID,
                adPlacement,
                adType
            );
            adShown.SendInternal();
        }
    }
}
