// Stand-in for UnityEngine.Analytics: a custom event is printed as "Analytics: name {k=v, ...}".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(e => e.Key + "=" + Convert.ToString(e.Value, CultureInfo.InvariantCulture)));
            Console.WriteLine("Analytics: " + customEventName + " {" + data + "}");
            // Always Ok here; Unity's result can also report errors such as AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }
    }
}
