// Stand-in for the Unity engine: JsonUtility on System.Text.Json, over the fields Unity serializes: public fields
// and [SerializeField] private fields (not [NonSerialized], not readonly / static), no properties; enums as
// numbers. Keys without a field are ignored; bad JSON throws ArgumentException; empty text gives null.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            IndentSize = 4,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFields } }
        };
        static readonly JsonSerializerOptions s_Pretty = new JsonSerializerOptions(s_Options) { WriteIndented = true };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                return JsonSerializer.Deserialize(json, type, s_Options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        /// <summary>An object's JSON members are its serialized fields, base class first.</summary>
        static void SerializedFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            var chain = new List<Type>();
            for (Type t = info.Type; t != null; t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
        }
    }
}
