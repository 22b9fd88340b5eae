/*
 * Manages Android local reminders on one channel. Awake and every return to the foreground cancel
 * all pending notifications. Going to the background or quitting cancels them too, and then, if
 * ShowNotifications allows, calls the subclass's ScheduleNotifications, which can queue each
 * reminder through ScheduleLocalNotification.
 */
using System;
using Unity.Notifications.Android;
using UnityEngine;

namespace Pelsara.Notifications
{
    /// <summary>
    /// Local reminders: while the game is open none are pending; when it goes to the background or
    /// quits, the pending ones are replaced by what ScheduleNotifications schedules now.
    /// </summary>
    public abstract class NotificationServiceBase : MonoBehaviour
    {
        private const string CHANNEL_ID = "reminders";

        protected virtual bool ShowNotifications
        {
            get { return true; }
        }

        protected abstract void ScheduleNotifications();

        protected virtual void Awake()
        {
            AndroidNotificationCenter.CancelAllNotifications();
        }

        /// <summary>
        /// Creates the channel that ScheduleLocalNotification sends to; Awake does not call this,
        /// so a subclass has to.
        /// </summary>
        protected void RegisterForNotifications()
        {
            AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(CHANNEL_ID, "Reminders", "Reminders about your pet", Importance.Default));
        }

        protected void ScheduleLocalNotification(TimeSpan fireTimeSpan, string title, string message)
        {
            // The fire time is the device's local time now plus the span, so a two-hour span fires
            // two hours after this call.
            AndroidNotificationCenter.SendNotification(new AndroidNotification(title, message, DateTime.Now + fireTimeSpan), CHANNEL_ID);
        }

        private void Reschedule()
        {
            // Cancelling first keeps reminders from several pauses from piling up; with
            // ShowNotifications false, none are left pending.
            AndroidNotificationCenter.CancelAllNotifications();

            if (ShowNotifications)
            {
                ScheduleNotifications();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                Reschedule();
            }
            else
            {
                AndroidNotificationCenter.CancelAllNotifications();
            }
        }

        private void OnApplicationQuit()
        {
            Reschedule();
        }
    }
}
