// Stand-in for the device's local notifications: records and prints what is scheduled and
// cancelled; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public static class LocalNotifications
    {
        /// <summary>The scheduled notifications by id: delay in seconds and text.</summary>
        public static readonly Dictionary<int, (long Delay, string Text)> Scheduled = new Dictionary<int, (long, string)>();

        public static void Schedule(int id, long delaySeconds, string text)
        {
            Scheduled[id] = (delaySeconds, text);
            Host.Log("notification " + id + " in " + delaySeconds + " s: " + text);
        }

        public static void Cancel(int id)
        {
            Scheduled.Remove(id);
            Host.Log("notification " + id + " cancelled");
        }
    }
}
