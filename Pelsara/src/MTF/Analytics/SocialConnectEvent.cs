/*
 * Reports a "socialConnect" event holding one Boolean, stored under the key "facebook"; Send
 * creates the event and calls SendInternal at once.
 */
using System;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class SocialConnectEvent : AnalyticsEvent
    {

        /// <summary>
        /// Boolean is System.Boolean, which is identical to bool.
        /// </summary>
        public SocialConnectEvent(
            Boolean facebook
       ) : base("socialConnect")
        {
            AddParam("facebook", facebook);
        }
        public static void Send(
            Boolean facebook
        ) {
            SocialConnectEvent socialConnect = new SocialConnectEvent(
                facebook
            );
            socialConnect.SendInternal();
        }
    }
}
