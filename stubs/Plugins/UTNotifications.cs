// Stand-in for the UTNotifications plug-in: keeps the scheduled local notifications in a list instead of the OS.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int Id;
        public DateTime FireTime;
        public int IntervalSeconds;
        public string Title;
    }

    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        public readonly List<ScheduledNotification> ScheduledNotifications = new List<ScheduledNotification>();

        /// <summary>
        /// The arguments are ignored and the result is always true; the real plug-in can answer
        /// false when initialisation fails.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Debug.Log("UTNotifications initialised");
            return true;
        }

        private bool _enabled = true;

        public void SetNotificationsEnabled(bool enabled)
        {
            _enabled = enabled;
        }

        public void CancelNotification(int id)
        {
            ScheduledNotifications.RemoveAll(n => n.Id == id);
        }

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null)
        {
            if (!_enabled)
            {
                return;
            }
            ScheduledNotification n = new ScheduledNotification
            {
                Id = id, FireTime = DateTime.Now.AddSeconds(firstTriggerInSeconds), IntervalSeconds = intervalSeconds, Title = title
            };
            ScheduledNotifications.Add(n);
            Debug.Log("Notification " + id + " scheduled for " + n.FireTime.ToString("yyyy-MM-dd HH:mm:ss") + ", every " + intervalSeconds + " s: " + title + " / " + text);
        }
    }
}
