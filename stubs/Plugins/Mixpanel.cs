/*
 * Stand-in for the Mixpanel client (mixpanel.Mixpanel, mixpanel.Value): instead of sending events to
 * Mixpanel's servers it writes each call as one "[Mixpanel] ..." line through Debug.Log, e.g.
 * [Mixpanel] Track "Game Played" {Win: true, Score: 12, ...}. Value holds typed properties (string,
 * int, float, bool) in the order they were set. Register keeps super properties across launches, as
 * the real client does on the device (in PlayerPrefs under a key of its own), and Track merges them
 * after the event's own (an event property of the same name wins). StartTimedEvent makes the next
 * Track of that name carry "$duration" in seconds of Time.realtimeSinceStartup. OptOutTracking drops
 * events (written as "[Mixpanel] Dropped ...") until OptInTracking.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using PluginStandIns;

namespace mixpanel
{
    /// <summary>
    /// Either a set of named properties (new Value()) or a single string, int, float or bool.
    /// </summary>
    public class Value
    {
        private readonly OrderedDictionary<string, Value> _properties;
        private readonly object _primitive;

        public Value()
        {
            _properties = new OrderedDictionary<string, Value>();
        }

        private Value(object primitive)
        {
            _primitive = primitive;
        }

        public Value this[string key]
        {
            set { _properties[key] = value; }
        }

        internal IEnumerable<KeyValuePair<string, Value>> Properties
        {
            get { return _properties; }
        }

        internal bool Has(string key)
        {
            return _properties.ContainsKey(key);
        }

        /// <summary>
        /// The properties as a JSON object of their single values.
        /// </summary>
        internal string ToJson()
        {
            JsonObject json = new JsonObject();
            foreach (KeyValuePair<string, Value> property in _properties)
            {
                json[property.Key] = JsonValue.Create(property.Value._primitive);
            }

            return json.ToJsonString();
        }

        internal static Value FromJson(string json)
        {
            Value value = new Value();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    JsonElement element = property.Value;
                    int number;
                    if (element.ValueKind == JsonValueKind.String)
                    {
                        value[property.Name] = element.GetString();
                    }
                    else if (element.ValueKind == JsonValueKind.Number)
                    {
                        value[property.Name] = element.TryGetInt32(out number) ? (Value)number : element.GetSingle();
                    }
                    else
                    {
                        value[property.Name] = element.GetBoolean();
                    }
                }
            }

            return value;
        }

        public static implicit operator Value(string value) { return new Value((object)value); }
        public static implicit operator Value(int value) { return new Value((object)value); }
        public static implicit operator Value(float value) { return new Value((object)value); }
        public static implicit operator Value(bool value) { return new Value((object)value); }

        public override string ToString()
        {
            return _properties != null ? LogFormat.Map(_properties, v => v.ToString()) : LogFormat.Value(_primitive);
        }
    }

    public static class Mixpanel
    {
        private const string DurationProperty = "$duration";
        private const string SuperPropertiesKey = "Mixpanel_SuperProperties";

        private static Value _superProperties;
        private static readonly Dictionary<string, float> _timedEventStarts = new Dictionary<string, float>();
        private static bool _optedOut;

        private static void Log(string message)
        {
            Debug.Log("[Mixpanel] " + message);
        }

        /// <summary>
        /// Read from PlayerPrefs on first use in a run.
        /// </summary>
        private static Value SuperProperties
        {
            get
            {
                if (_superProperties == null)
                {
                    _superProperties = Value.FromJson(PlayerPrefs.GetString(SuperPropertiesKey, "{}"));
                }

                return _superProperties;
            }
        }

        public static void Register(string key, Value value)
        {
            SuperProperties[key] = value;
            PlayerPrefs.SetString(SuperPropertiesKey, SuperProperties.ToJson());
            Log(string.Format("Register {0} {1}", LogFormat.Value(key), value));
        }

        public static void StartTimedEvent(string eventName)
        {
            _timedEventStarts[eventName] = Time.realtimeSinceStartup;
            Log("StartTimedEvent " + LogFormat.Value(eventName));
        }

        public static void Track(string eventName)
        {
            Track(eventName, new Value());
        }

        public static void Track(string eventName, Value properties)
        {
            if (_optedOut)
            {
                Log(string.Format("Dropped {0} {1} (opted out)", LogFormat.Value(eventName), properties));
                return;
            }

            Value sent = new Value();
            foreach (KeyValuePair<string, Value> property in properties.Properties)
            {
                sent[property.Key] = property.Value;
            }

            foreach (KeyValuePair<string, Value> property in SuperProperties.Properties)
            {
                if (!sent.Has(property.Key))
                {
                    sent[property.Key] = property.Value;
                }
            }

            float start;
            if (_timedEventStarts.TryGetValue(eventName, out start))
            {
                _timedEventStarts.Remove(eventName);
                sent[DurationProperty] = Time.realtimeSinceStartup - start;
            }

            Log(string.Format("Track {0} {1}", LogFormat.Value(eventName), sent));
        }

        public static void OptOutTracking()
        {
            _optedOut = true;
            Log("OptOutTracking");
        }

        public static void OptInTracking()
        {
            _optedOut = false;
            Log("OptInTracking");
        }
    }
}
