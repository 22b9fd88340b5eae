/*
 * Reports a "notificationSent" event with the notification ID and name, using the same two keys as
 * NotificationOpenedEvent.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class NotificationSentEvent : AnalyticsEvent
    {
        public NotificationSentEvent(
            string notificationId,
            string notificationName
        ) : base("notificationSent")
        {
            AddParam("notificationId", notificationId);
            AddParam("notificationName", notificationName);
        }

        public static void Send(
            string notificationId,
            string notificationName
        ) {
            // Unlike the opened event, this event carries no launch value.
            NotificationSentEvent notificationSent = new NotificationSentEvent(
                notificationId,
                notificationName
            );
            notificationSent.SendInternal();
        }
    }
}
