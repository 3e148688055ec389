/*
 * Stand-in for Simple Android Notifications: NotificationManager keeps the scheduled notifications
 * in a list that tests can read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Star }

    public class ScheduledNotification
    {
        public TimeSpan Delay;
        public string Title, Message;
        public Color SmallIconColor;
        public NotificationIcon Icon;
    }

    public static class NotificationManager
    {
        static readonly List<ScheduledNotification> _scheduled = new List<ScheduledNotification>();

        /// <summary>The notifications scheduled and not cancelled, in order.</summary>
        public static readonly IReadOnlyList<ScheduledNotification> Scheduled = _scheduled;

        public static void Reset() { _scheduled.Clear(); }

        public static void CancelAll() { _scheduled.Clear(); }

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon)
        {
            _scheduled.Add(new ScheduledNotification { Delay = delay, Title = title, Message = message, SmallIconColor = smallIconColor, Icon = icon });
        }
    }
}
