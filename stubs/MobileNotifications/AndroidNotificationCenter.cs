// Stand-in for Unity's Mobile Notifications package on Android (Unity.Notifications.Android; the system's notification
// scheduler: not rebuilt). There is no device: a sent notification is kept in the Scheduled list until cancelled, and
// nothing is ever shown. As on Android 8, a notification for a channel that was never registered is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance { None, Low, Default, High }

    public struct AndroidNotificationChannel
    {
        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
            Name = name;
            Description = description;
            Importance = importance;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Importance Importance { get; set; }
    }

    public struct AndroidNotification
    {
        public AndroidNotification(string title, string text, DateTime fireTime)
        {
            Title = title;
            Text = text;
            FireTime = fireTime;
        }

        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        static readonly Dictionary<string, AndroidNotificationChannel> channels = new Dictionary<string, AndroidNotificationChannel>();
        static readonly List<AndroidNotification> scheduled = new List<AndroidNotification>();
        static int lastId;

        public static IReadOnlyList<AndroidNotification> Scheduled => scheduled;

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) => channels[channel.Id] = channel;

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            if (!channels.ContainsKey(channelId))
            {
                Debug.LogError("No notification channel " + channelId);
                return -1;
            }
            scheduled.Add(notification);
            return ++lastId;
        }

        public static void CancelAllNotifications() => scheduled.Clear();
    }
}
