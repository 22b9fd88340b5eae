/*
 * Reports an "adOpened" event with the ad identifier, its AdType and a load time; unlike the click
 * and shown events it carries no placement.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class AdOpenedEvent : AnalyticsEvent
    {
        public enum AdType
        {
            interstitial,
            rewarded,
            banner
        }

        public AdOpenedEvent(
            string adID,
            AdType adType,
            float loadTime
        ) : base("adOpened")
        {
            AddParam("adID", adID);
            AddParam("adType", adType);
            // loadTime is passed through unchanged as a float; no unit conversion or rounding
            // happens here.
            AddParam("loadTime", loadTime);
        }

        public static void Send(
            string adID,
            AdType adType,
            float loadTime
        ) {
            AdOpenedEvent adOpened = new AdOpenedEvent(
                adID,
                adType,
                loadTime
            );
            adOpened.SendInternal();
        }
    }
}
