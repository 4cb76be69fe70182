// Stand-in for Unity: Debug, Application, SystemInfo, QualitySettings, PlayerPrefs, JsonUtility, Resources and TextAsset; stdout, a JSON prefs file, System.Text.Json and files next to the assemblies instead of the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            // Line breaks in the message are folded into " | " so each record stays on one line,
            // unlike Unity, which keeps multi-line messages as they are.
            string line = prefix + (message == null ? "Null" : message.ToString()).Replace("\r\n", " | ").Replace("\n", " | ");
            lock (StandIn.Logs)
            {
                StandIn.Logs.Add(line);
                if (StandIn.Echo) Console.Out.WriteLine(line);
            }
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        internal static void LogException(Exception exception) =>
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    /// <summary>
    /// Only two reachability values exist in this stub; Unity also has
    /// ReachableViaCarrierDataNetwork, with the value 1.
    /// </summary>
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string version => StandIn.Version;
        public static string identifier => StandIn.Identifier;
        public static NetworkReachability internetReachability => StandIn.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        /// <summary>
        /// The URL is only logged; Unity would hand it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The identifier is a random id kept in the prefs file and made on first use, unlike
        /// Unity, which derives it from the device.
        /// </summary>
        public static string deviceUniqueIdentifier => PlayerPrefs.DeviceId();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string deviceId;
        static string loadedFrom;

        static void Ensure()
        {
            if (values != null && loadedFrom == StandIn.PrefsPath) return;
            values = new Dictionary<string, object>();
            deviceId = null;
            loadedFrom = StandIn.PrefsPath;
            if (!File.Exists(loadedFrom)) return;
            try
            {
                JsonNode root = JsonNode.Parse(File.ReadAllText(loadedFrom));
                deviceId = (string)root["deviceId"];
                foreach (var kv in root["ints"]?.AsObject() ?? new JsonObject()) values[kv.Key] = (int)kv.Value;
                foreach (var kv in root["strings"]?.AsObject() ?? new JsonObject()) values[kv.Key] = (string)kv.Value;
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
            {
                Debug.LogWarning("PlayerPrefs file " + loadedFrom + " is unreadable; starting empty (" + e.Message + ")");
            }
        }
        internal static void Reload() { values = null; Ensure(); }

        public static void Save()
        {
            Ensure();
            var root = new JsonObject();
            if (deviceId != null) root["deviceId"] = deviceId;
            var ints = new JsonObject(); var strings = new JsonObject();
            foreach (var kv in values)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else strings[kv.Key] = (string)kv.Value;
            }
            root["ints"] = ints; root["strings"] = strings;
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
            Directory.CreateDirectory(dir);
            File.WriteAllText(loadedFrom, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or application quit.
        /// </summary>
        static void Set(string key, object v) { Ensure(); values[key] = v; Save(); }
        static T Get<T>(string key, T fallback) { Ensure(); return values.TryGetValue(key, out object v) && v is T t ? t : fallback; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key) { Ensure(); return values.ContainsKey(key); }

        // The device id lives in the prefs file beside the keys (DeleteAll keeps it), made once per file.
        internal static string DeviceId()
        {
            Ensure();
            if (deviceId == null) { deviceId = Guid.NewGuid().ToString("N"); Save(); }
            return deviceId;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only TextAsset is loaded, from a Resources folder beside the assemblies; any other
            // requested type gives null here, unlike Unity, which loads any asset type from its
            // built Resources.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) =>
            obj == null ? "" : Write(obj, 0).ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

        static JsonNode Write(object v, int depth)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case Object o: return new JsonObject { ["instanceID"] = o.id };
                case IList list:
                    var arr = new JsonArray();
                    foreach (object item in list) arr.Add(Write(item, depth + 1));
                    return arr;
            }
            Type t = v.GetType();
            if (t.IsPrimitive) return JsonValue.Create(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
            var node = new JsonObject();
            if (depth > 10) return node;
            foreach (FieldInfo f in Serialization.SerializedFields(t))
            {
                object fv = f.GetValue(v);
                if (fv == null && f.FieldType == typeof(string)) fv = "";
                if (fv == null) fv = Serialization.CopyValue(null, f.FieldType, null, depth);
                if (fv == null && (f.FieldType.IsArray || f.FieldType.IsGenericType)) { node[f.Name] = new JsonArray(); continue; }
                node[f.Name] = Write(fv, depth + 1);
            }
            return node;
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            JsonNode root = JsonNode.Parse(json);
            if (!(root is JsonObject)) throw new ArgumentException("JSON must represent an object type.");
            return Read(root, type, 0);
        }

        static object Read(JsonNode n, Type t, int depth)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n is JsonValue sv && sv.TryGetValue(out string s) ? s : n.ToJsonString();
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsArray)
            {
                var items = n.AsArray();
                Array a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Read(items[i], t.GetElementType(), depth + 1), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonNode item in n.AsArray()) list.Add(Read(item, t.GetGenericArguments()[0], depth + 1));
                return list;
            }
            object obj = Serialization.New(t);
            if (!(n is JsonObject o) || depth > 10) return obj;
            foreach (FieldInfo f in Serialization.SerializedFields(t))
                if (o.TryGetPropertyValue(f.Name, out JsonNode fv)) f.SetValue(obj, Read(fv, f.FieldType, depth + 1));
            return obj;
        }
    }
}
