/*
 * Reports a "notificationOpened" event with the notification ID, launch value and name, each a
 * string passed straight through.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class NotificationOpenedEvent : AnalyticsEvent
    {
        public NotificationOpenedEvent(
            string notificationId,
            string notificationLaunch,
            string notificationName
        ) : base("notificationOpened")
        {
            // These keys match the notificationId and notificationName keys used by
            // NotificationSentEvent.
            AddParam("notificationId", notificationId);
            // notificationLaunch is a free string rather than a flag, so whatever text the caller
            // chooses is sent.
            AddParam("notificationLaunch", notificationLaunch);
            AddParam("notificationName", notificationName);
        }

        public static void Send(
            string notificationId,
            string notificationLaunch,
            string notificationName
        ) {
            NotificationOpenedEvent notificationOpened = new NotificationOpenedEvent(
                notificationId,
                notificationLaunch,
                notificationName
            );
            notificationOpened.SendInternal();
        }
    }
}
