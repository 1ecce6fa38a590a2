// Stands in for the phone's local notification service: it keeps the notifications the game
// schedules (id, time, title, text) so the host can list them. Nothing is shown on a screen.
using System;
using System.Collections.Generic;

namespace Stubs.Devices
{
    public static class LocalNotificationsDevice
    {
        public class Notification
        {
            public int id;
            public DateTime fireTime;
            public string title;
            public string text;
        }

        public static readonly List<Notification> Scheduled = new List<Notification>();

        /// <summary>
        /// A new notification replaces a scheduled one with the same id, as on the phone.
        /// </summary>
        public static void Schedule(int id, DateTime fireTime, string title, string text)
        {
            Scheduled.RemoveAll(n => n.id == id);
            Scheduled.Add(new Notification { id = id, fireTime = fireTime, title = title, text = text });
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
