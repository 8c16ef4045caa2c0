// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): records the events in a list instead of sending them.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete }

    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>(); // e.g. "design:vip:12", "progression:Start:12"

        public static void NewDesignEvent(string eventName)
        {
            Record("design:" + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record("progression:" + progressionStatus + ":" + progression01);
        }

        static void Record(string e)
        {
            Events.Add(e);
            Debug.Log("GameAnalytics " + e);
        }
    }
}
