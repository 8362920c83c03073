// Stand-in for the analytics service's SDK: records and prints each event with its JSON; nothing
// is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public static class AnalyticsService
    {
        public static readonly List<(string Name, string Json)> Events = new List<(string, string)>();

        public static void ReportEvent(string name, string json)
        {
            Events.Add((name, json));
            Host.Log("analytics: " + name + " " + json);
        }
    }
}
