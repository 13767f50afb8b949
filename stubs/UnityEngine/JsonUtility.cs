// Stand-in for the Unity engine: JsonUtility over the fields Unity serializes: public fields and [SerializeField]
// private fields (not [NonSerialized], not readonly / static) whose types are primitives, strings, enums (as ints),
// [Serializable] classes / structs, arrays and List<T> of those. Keys without a field are ignored; bad JSON throws
// ArgumentException; empty text gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t.IsArray || obj is IList)
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            var buffer = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(buffer, options)) WriteObject(w, obj);
            return Encoding.UTF8.GetString(buffer.ToArray());
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            using (JsonDocument doc = Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                object obj = Activator.CreateInstance(type, true);
                return ReadFields(doc.RootElement, obj);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            using (JsonDocument doc = Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadFields(doc.RootElement, objectToOverwrite);
            }
        }

        static JsonDocument Parse(string json)
        {
            try
            {
                return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // ---------------------------------------------------------------- fields

        static List<FieldInfo> Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    chain.Insert(0, t);
                list = new List<FieldInfo>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (!Supported(f.FieldType)) continue;
                        list.Add(f);
                    }
                s_Fields[type] = list;
                return list;
            }
        }

        static bool Supported(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SupportedElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SupportedElement(t.GetGenericArguments()[0]);
            return SupportedElement(t);
        }

        static bool SupportedElement(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) return true;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        // ---------------------------------------------------------------- write

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type)
        {
            if (type == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (type == typeof(float)) { WriteDouble(w, (float)v, true); return; }
            if (type == typeof(double)) { WriteDouble(w, (double)v, false); return; }
            if (type == typeof(decimal)) { w.WriteNumberValue((decimal)v); return; }
            if (type == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (type == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (object e in (IList)v) WriteValue(w, e, element);
                w.WriteEndArray();
                return;
            }
            // a null serializable object is written as a default one, as Unity does
            WriteObject(w, v ?? Activator.CreateInstance(type, true));
        }

        static void WriteDouble(Utf8JsonWriter w, double d, bool single)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) { w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture)); return; }
            if (single) w.WriteNumberValue((float)d); else w.WriteNumberValue(d);
        }

        // ---------------------------------------------------------------- read

        static object ReadFields(JsonElement e, object obj)
        {
            List<FieldInfo> fields = Fields(obj.GetType());
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = fields.Find(x => x.Name == p.Name);
                if (f == null) continue;
                f.SetValue(obj, ReadValue(p.Value, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }

        static object ReadValue(JsonElement e, Type type, object current)
        {
            if (type == typeof(string))
            {
                if (e.ValueKind == JsonValueKind.String) return e.GetString();
                if (e.ValueKind == JsonValueKind.Null) return "";
                return e.GetRawText();
            }
            if (type == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True) return true;
                if (e.ValueKind == JsonValueKind.False) return false;
                if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
                return current;
            }
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(type, (long)e.GetDouble());
                if (e.ValueKind == JsonValueKind.String && Enum.TryParse(type, e.GetString(), true, out object ev)) return ev;
                return current;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                double d;
                if (e.ValueKind == JsonValueKind.Number) d = e.GetDouble();
                else if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)) d = parsed;
                else return current;
                if (type == typeof(float)) return (float)d;
                if (type == typeof(double)) return d;
                if (type == typeof(char)) return (char)(int)d;
                if (type == typeof(decimal)) return e.ValueKind == JsonValueKind.Number ? e.GetDecimal() : (decimal)d;
                if (e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out long l) && type != typeof(ulong)) return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                return Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null));
                else if (e.ValueKind != JsonValueKind.Null) return current;
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(element, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? current : null;
            if (e.ValueKind != JsonValueKind.Object) return current;
            object obj = current ?? Activator.CreateInstance(type, true);
            return ReadFields(e, obj);
        }
    }
}
