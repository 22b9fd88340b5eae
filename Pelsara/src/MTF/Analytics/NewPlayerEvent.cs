/*
 * Reports a "newPlayer" event with acquisition channel, campaign, campaign instance, gender and
 * referrer; a parameterless Send covers callers that have none of this data.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class NewPlayerEvent : AnalyticsEvent
    {
        /// <summary>
        /// Adding a member before MALE would change the value that default(Gender) yields in the
        /// parameterless Send.
        /// </summary>
        public enum Gender
        {
            MALE,
            FEMALE
        }

        public NewPlayerEvent(
            string acquisitionChannel,
            string campaign,
            string campaignInstance,
            Gender gender,
            string referrer
        ) : base("newPlayer")
        {
            AddParam("acquisitionChannel", acquisitionChannel);
            AddParam("campaign", campaign);
            AddParam("campaignInstance", campaignInstance);
            AddParam("gender", gender);
            AddParam("referrer", referrer);
        }

        public static void Send(
            string acquisitionChannel,
            string campaign,
            string campaignInstance,
            Gender gender,
            string referrer
        )
        {
            NewPlayerEvent newPlayer = new NewPlayerEvent(
                acquisitionChannel,
                campaign,
                campaignInstance,
                gender,
                referrer
            );
            newPlayer.SendInternal();
        }

        /// <summary>
        /// Passes null for all four strings and default(Gender) for the gender, which is MALE
        /// because it is the member with value 0.
        /// </summary>
        public static void Send() { Send(null, null, null, default(Gender), null); }
    }
}
