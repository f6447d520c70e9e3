// Stand-in for the Umeng analytics servers, written for this project: every event that the Umeng
// SDK stand-ins (GA, Analytics, UMGameAnalyticsTool) and the Java agent (UMGameAgent) send ends
// up here as one readable line, and in the log as "[analytics] ...".
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Umeng
{
    public static class AnalyticsService
    {
        /// <summary>The events received, in order, e.g. "FinishLevel level_3" or "Pay 6 商店 shouchonglibao x1 @6".</summary>
        public static readonly List<string> Events = new List<string>();

        public static void Reset() { Events.Clear(); }

        internal static void Record(string line)
        {
            Events.Add(line);
            Debug.Log("[analytics] " + line);
        }

        internal static string Number(double value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
    }
}
