// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): nothing is sent. Every event is recorded host side in order,
// as one line "kind|field|field...", and written to the console as that line.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        /// <summary>Host side: every event sent, in order (clear it between tests).</summary>
        public static readonly List<string> events = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            Record("design", eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("design", eventName, eventValue);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("resource", flowType, currency, amount, itemType, itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Record("progression", progressionStatus, progression01, progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Record("progression", progressionStatus, progression01, progression02, score);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType,
            string receipt, string signature)
        {
            Record("business", currency, amount, itemType, itemId, cartType, receipt, signature);
        }

        static void Record(params object[] fields)
        {
            // Enums become their names, numbers use the invariant format with a dot, and a null
            // field becomes an empty part. For example, NewDesignEvent("x", 1.5f) records
            // design|x|1.5.
            string[] texts = Array.ConvertAll(fields, f => Convert.ToString(f, CultureInfo.InvariantCulture));
            string line = string.Join("|", texts);
            events.Add(line);
            Console.WriteLine("[GameAnalytics] " + line);
        }
    }
}
