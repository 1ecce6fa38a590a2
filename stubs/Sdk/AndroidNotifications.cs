// Stands in for Unity's mobile notifications package on Android (Unity.Notifications.Android), the
// phone's local notification service: it keeps the channels and the notifications the game
// schedules so the host and the tests can list them. Nothing is shown on a screen.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        Default
    }

    public class AndroidNotificationChannel
    {
        public string Id;
        public string Name;
        public string Description;
        public Importance Importance;

        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
            Name = name;
            Description = description;
            Importance = importance;
        }
    }

    public class AndroidNotification
    {
        public string Title;
        public string Text;
        public DateTime FireTime;

        public AndroidNotification(string title, string text, DateTime fireTime)
        {
            Title = title;
            Text = text;
            FireTime = fireTime;
        }
    }

    public static class AndroidNotificationCenter
    {
        public class Scheduled
        {
            public int id;
            public string channelId;
            public AndroidNotification notification;
        }

        // Engine-only: what the phone holds.
        public static readonly Dictionary<string, AndroidNotificationChannel> Channels = new Dictionary<string, AndroidNotificationChannel>();
        public static readonly List<Scheduled> Notifications = new List<Scheduled>();

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            Channels[channel.Id] = channel;
        }

        /// <summary>
        /// A new notification replaces a scheduled one with the same id, as on the phone; a channel
        /// that was not registered takes none.
        /// </summary>
        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            if (!Channels.ContainsKey(channelId))
            {
                throw new InvalidOperationException("no notification channel " + channelId);
            }
            Notifications.RemoveAll(n => n.id == id);
            Notifications.Add(new Scheduled { id = id, channelId = channelId, notification = notification });
        }

        public static void CancelAllNotifications()
        {
            Notifications.Clear();
        }
    }
}
