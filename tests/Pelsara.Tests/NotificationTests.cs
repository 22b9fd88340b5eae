/*
 * Tests NotificationServiceBase through Reminders, a minimal subclass. Reminders registers on
 * Awake and schedules one one-hour reminder whenever asked. It also lets the test turn
 * notifications off through Allowed. Pausing should schedule the reminder, unpausing should clear
 * it, and with Allowed false nothing is scheduled.
 */
using System;
using Pelsara.Notifications;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

public class NotificationTests
{
    class Reminders : NotificationServiceBase
    {
        public bool Allowed = true;

        protected override bool ShowNotifications => Allowed;

        protected override void Awake()
        {
            base.Awake();
            RegisterForNotifications();
        }

        protected override void ScheduleNotifications() => ScheduleLocalNotification(TimeSpan.FromHours(1), "Pet", "Come back");
    }

    [Fact]
    public void RemindersAreScheduledInTheBackgroundAndClearedOnReturn()
    {
        TestGame.Load();
        var reminders = new GameObject("Notifications").AddComponent<Reminders>();

        Engine.Pause(true);
        Assert.Equal("Come back", Assert.Single(AndroidNotificationCenter.Scheduled).Text);
        Engine.Pause(false);
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        // Turning the override off must stop scheduling on the next pause.
        reminders.Allowed = false;
        Engine.Pause(true);
        Assert.Empty(AndroidNotificationCenter.Scheduled);
        Engine.Pause(false);
    }
}
