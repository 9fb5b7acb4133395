// Stand-in for Unity Analytics: custom events are logged.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Logs only; Unity sends the event.
            Debug.Log("Analytics.CustomEvent " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
