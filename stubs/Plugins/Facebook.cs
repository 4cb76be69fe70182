/*
 * Stand-in for the Facebook SDK (Facebook.Unity.FB): instead of sending app events to Facebook it
 * writes Init and each LogAppEvent (name, value to sum when given, parameters when given) as one
 * "[Facebook] ..." line through Debug.Log, e.g. [Facebook] LogAppEvent "round_start" {level: 1, attempt: 2}.
 */
using System.Collections.Generic;
using UnityEngine;
using PluginStandIns;

namespace Facebook.Unity
{
    public static class FB
    {
        private static void Log(string message)
        {
            Debug.Log("[Facebook] " + message);
        }

        public static void Init()
        {
            Log("Init");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string line = "LogAppEvent " + LogFormat.Value(logEvent);
            if (valueToSum.HasValue)
            {
                line += " valueToSum " + LogFormat.Value(valueToSum.Value);
            }

            if (parameters != null)
            {
                line += " " + LogFormat.Map(parameters);
            }

            Log(line);
        }
    }
}
