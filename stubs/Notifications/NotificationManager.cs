// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): keeps and logs notifications instead of scheduling them on a device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public static class NotificationManager
    {
        private static readonly List<(TimeSpan Delay, string Title, string Message)> _scheduled = new List<(TimeSpan, string, string)>();

        /// <summary>The notifications scheduled since the last CancelAll.</summary>
        public static IReadOnlyList<(TimeSpan Delay, string Title, string Message)> Scheduled => _scheduled;

        public static void Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon)
        {
            _scheduled.Add((delay, title, message));
            Debug.Log($"Notification in {(int)delay.TotalHours:00}:{delay:mm\\:ss}: {title} - {message}");
        }

        public static void CancelAll()
        {
            _scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
