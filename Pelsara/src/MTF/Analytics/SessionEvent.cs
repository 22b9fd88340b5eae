/*
 * Reports a "session" event that names which EventCondition was met; the condition is the event's
 * only parameter.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class SessionEvent : AnalyticsEvent
    {
        /// <summary>
        /// The conditions are enum members only: nothing in this class checks them, and callers
        /// decide when one has been reached.
        /// </summary>
        public enum EventCondition
        {
            First24Hours6Sessions,
            FirstSessionLevel4,
            FirstSession5Minigames,
            FirstSession12Minutes
        }

        public SessionEvent(
            EventCondition eventCondition
        ) : base("session")
        {
            AddParam("eventCondition", eventCondition);
        }
        public static void Send(
            EventCondition eventCondition
        ) {
            SessionEvent session = new SessionEvent(
                eventCondition
            );
            session.SendInternal();
        }
    }
}
