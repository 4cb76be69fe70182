/*
 * Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, GAResourceFlowType,
 * GAErrorSeverity): instead of sending to GameAnalytics it writes Initialize and each design,
 * resource and error event as one "[GameAnalytics] ..." line through Debug.Log, e.g.
 * [GameAnalytics] NewDesignEvent "onboarding_started".
 */
using UnityEngine;
using PluginStandIns;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
    }

    public enum GAErrorSeverity
    {
        Error,
    }

    public static class GameAnalytics
    {
        private static void Log(string message)
        {
            Debug.Log("[GameAnalytics] " + message);
        }

        public static void Initialize()
        {
            Log("Initialize");
        }

        public static void NewDesignEvent(string eventName)
        {
            Log("NewDesignEvent " + LogFormat.Value(eventName));
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Log(string.Format("NewDesignEvent {0} {1}", LogFormat.Value(eventName), LogFormat.Value(eventValue)));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Log(string.Format("NewResourceEvent {0} {1} {2} {3} {4}", flowType, LogFormat.Value(currency),
                LogFormat.Value(amount), LogFormat.Value(itemType), LogFormat.Value(itemId)));
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Log(string.Format("NewErrorEvent {0} {1}", severity, LogFormat.Value(message)));
        }
    }
}
