/*
 * Reports an "adClick" event carrying the ad identifier, its placement string and its AdType; Send
 * builds the instance and calls SendInternal in one step.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class AdClickEvent : AnalyticsEvent
    {
        /// <summary>
        /// This is a separate nested type from the identically named enums in AdOpenedEvent and
        /// AdShownEvent, so values are not interchangeable between those classes.
        /// </summary>
        public enum AdType
        {
            interstitial,
            rewarded,
            banner
        }

        public AdClickEvent(
            string adID,
            string adPlacement,
            AdType adType
        ) : base("adClick")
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
            AdClickEvent adClick = new AdClickEvent(
                adID,
                adPlacement,
                adType
            );
            adClick.SendInternal();
        }
    }
}
