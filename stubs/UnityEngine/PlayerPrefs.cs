// Stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.json (written on every
// change, reread when the persistent folder changes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;

        static Dictionary<string, object> Values
        {
            get
            {
                // Unity keeps preferences in a platform store (the registry on Windows, a plist on
                // macOS), not in a JSON file under persistentDataPath. This stub reloads the whole
                // set from the file whenever the path differs from the one it last read.
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = Load(file);
                }
                return s_Values;
            }
        }

        static Dictionary<string, object> Load(string file)
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(file)) return d;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        JsonElement type = p.Value.GetProperty("type"), value = p.Value.GetProperty("value");
                        switch (type.GetString())
                        {
                            case "int": d[p.Name] = value.GetInt32(); break;
                            case "float": d[p.Name] = value.GetSingle(); break;
                            default: d[p.Name] = value.GetString(); break;
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is KeyNotFoundException || e is FormatException)
            {
                Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + file);
            }
            return d;
        }

        static void Store()
        {
            var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> kv in s_Values)
                {
                    w.WriteStartObject(kv.Key);
                    switch (kv.Value)
                    {
                        case int i: w.WriteString("type", "int"); w.WriteNumber("value", i); break;
                        case float f: w.WriteString("type", "float"); w.WriteNumber("value", f); break;
                        default: w.WriteString("type", "string"); w.WriteString("value", (string)kv.Value); break;
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, Encoding.UTF8.GetString(buffer.ToArray()));
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Values[key] = value;
            // Each Set rewrites the whole file at once here. Unity holds changes in memory and
            // writes them on Save or when the application quits.
            Store();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save() { if (s_Values != null) Store(); }

        /// <summary>Engine reset: the next access rereads the file.</summary>
        internal static void ResetState()
        {
            s_Values = null;
            s_File = null;
        }
    }
}
