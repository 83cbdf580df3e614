// Replaces Unity Analytics: a custom event is logged through Debug.Log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("Analytics " + customEventName + (eventData == null ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}"));
            // Always Ok here; Unity's can return failures such as AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }
    }
}
