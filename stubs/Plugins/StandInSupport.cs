/*
 * Shared helpers of the outside-SDK stand-ins (no real counterpart). LaterRunner is a hidden
 * MonoBehaviour on a GameObject of its own that runs work a number of frames later through the
 * engine loop, as the real SDKs' native callbacks arrive asynchronously; a new one is made when none
 * is alive (StandIn.Reset destroys it with everything else, together with any pending work).
 * LogFormat writes the values the stand-ins received in their one-line log records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace PluginStandIns
{
    internal class LaterRunner : MonoBehaviour
    {
        /// <summary>
        /// Returns the live runner in current, or puts a new hidden one there when it is missing or
        /// destroyed (Unity null semantics).
        /// </summary>
        public static T Ensure<T>(ref T current, string name) where T : LaterRunner, new()
        {
            if ((UnityEngine.Object)current == null)
            {
                GameObject go = new GameObject(name);
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                current = go.AddComponent<T>();
            }

            return current;
        }

        /// <summary>
        /// Runs action after the given number of frames (at least one, so never within the caller's frame).
        /// </summary>
        public void Later(int frames, Action action)
        {
            StartCoroutine(RunLater(Math.Max(1, frames), action));
        }

        private IEnumerator RunLater(int frames, Action action)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }

            action();
        }
    }

    internal static class LogFormat
    {
        /// <summary>
        /// Strings quoted, numbers in invariant culture, bools in lower case, null as null, anything
        /// else (enums) by its name.
        /// </summary>
        public static string Value(object value)
        {
            if (value == null) return "null";
            if (value is string s) return "\"" + s + "\"";
            if (value is bool b) return b ? "true" : "false";
            if (value is float f) return f.ToString("R", CultureInfo.InvariantCulture);
            if (value is double d) return d.ToString("R", CultureInfo.InvariantCulture);
            if (value is IFormattable formattable) return formattable.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>
        /// {key: value, key2: value2} in the given order.
        /// </summary>
        public static string Map<T>(IEnumerable<KeyValuePair<string, T>> entries, Func<T, string> format)
        {
            StringBuilder sb = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<string, T> entry in entries)
            {
                if (!first) sb.Append(", ");
                sb.Append(entry.Key).Append(": ").Append(format(entry.Value));
                first = false;
            }

            return sb.Append('}').ToString();
        }

        public static string Map(IEnumerable<KeyValuePair<string, object>> entries)
        {
            return Map(entries, Value);
        }
    }
}
