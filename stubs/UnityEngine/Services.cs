// Stand-in for the Unity engine (UnityEngine, UnityEngine.Analytics): the system's description, the clipboard
// (kept in memory) and analytics, which sends nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "n/a"; } }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { return AnalyticsResult.AnalyticsDisabled; }
    }
}
