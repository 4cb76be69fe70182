/*
 * The SDK's log: every line carries the tag of the class that wrote it, e.g.
 * "[DalmevanAds] Showing banner ...".
 */
using UnityEngine;

namespace CyveBexSdk.Internal
{
    public static class DalmevanLog
    {
        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }

        public static void LogW(string tag, string message)
        {
            Debug.LogWarning("[" + tag + "] " + message);
        }
    }
}
