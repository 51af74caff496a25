// Stand-in for Unity's UnityEngine.JsonUtility, with Unity's rules: public and [SerializeField] fields
// (not static, const, readonly or [NonSerialized]) of primitives, strings, enums (as numbers),
// T[] / List<T>, and nested [Serializable] classes and structs (Vector3, Quaternion, Color ...).
// Properties and dictionaries are not serialized. Unknown keys are ignored; missing keys keep the
// field's value. System.Text.Json does the parsing and writing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10; // Unity stops nesting serializable classes at depth 10.

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                WriteObject(writer, obj, obj.GetType(), 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (type.IsAbstract || IsEngineObject(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                return ReadObject(doc.RootElement, type, CreateInstance(type), 0);
            }
        }

        // ---- which fields ----

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// Base-class fields first; engine base classes (MonoBehaviour ...) hold none.
        static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    if (t != type && t.Assembly == typeof(JsonUtility).Assembly) break;
                    chain.Insert(0, t);
                }
                var list = new List<FieldInfo>();
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !CanSerialize(f.FieldType, true)) continue;
                        if (f.IsPublic || HasSerializeField(f)) list.Add(f);
                    }
                }
                return s_Fields[type] = list.ToArray();
            }
        }

        static bool HasSerializeField(FieldInfo f)
        {
            foreach (CustomAttributeData a in f.CustomAttributes)
                if (a.AttributeType.FullName == "UnityEngine.SerializeField") return true;
            return false;
        }

        static bool IsEngineObject(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.Object") return true;
            return false;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        static bool CanSerialize(Type t, bool allowCollection)
        {
            if (IsLeaf(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            Type element = ElementType(t);
            if (element != null) return allowCollection && CanSerialize(element, false);
            if (t.IsArray || t.IsAbstract || t.IsInterface || t.IsPointer || IsEngineObject(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false; // Dictionary etc.
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CreateInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            if (obj == null) obj = CreateInstance(type); // Unity writes a null nested object as a default one
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (t == typeof(float)) WriteReal(w, (float)value, () => w.WriteNumberValue((float)value));
            else if (t == typeof(double)) WriteReal(w, (double)value, () => w.WriteNumberValue((double)value));
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)value);
            else if (t == typeof(char)) w.WriteNumberValue((char)value);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (ElementType(t) is Type element)
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(w, item, element, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, value, t, depth);
        }

        /// Utf8JsonWriter writes the shortest text that reads back to the same value.
        static void WriteReal(Utf8JsonWriter w, double value, Action write)
        {
            if (double.IsFinite(value)) write();
            else w.WriteStringValue(value.ToString(CultureInfo.InvariantCulture)); // JSON has no NaN/Infinity literals
        }

        // ---- reading ----

        static object ReadObject(JsonElement e, Type type, object target, int depth)
        {
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    if (!e.TryGetProperty(f.Name, out JsonElement v)) continue;
                    if (TryRead(v, f.FieldType, f.GetValue(target), depth + 1, out object result)) f.SetValue(target, result);
                }
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }

        /// False when the JSON value does not fit the field's type; the field is then left as it is.
        static bool TryRead(JsonElement e, Type t, object current, int depth, out object result)
        {
            result = null;
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    if (t == typeof(string)) result = e.GetString();
                    else if (t == typeof(float) && float.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) result = f;
                    else if (t == typeof(double) && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) result = d;
                    return result != null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (t != typeof(bool)) return false;
                    result = e.GetBoolean();
                    return true;
                case JsonValueKind.Number:
                    if (t == typeof(float)) result = e.GetSingle();
                    else if (t == typeof(double)) result = e.GetDouble();
                    else if (t == typeof(ulong)) result = e.TryGetUInt64(out ulong u) ? u : (ulong)e.GetDouble();
                    else if (t.IsEnum) result = Enum.ToObject(t, e.TryGetInt64(out long n) ? n : (long)e.GetDouble());
                    else if (t.IsPrimitive && t != typeof(bool))
                        result = Convert.ChangeType(e.TryGetInt64(out long l) ? l : (long)e.GetDouble(), t, CultureInfo.InvariantCulture);
                    return result != null;
                case JsonValueKind.Array:
                    Type element = ElementType(t);
                    if (element == null) return false;
                    var items = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        object fresh = IsLeaf(element) ? (element.IsValueType ? Activator.CreateInstance(element) : "") : CreateInstance(element);
                        items.Add(TryRead(item, element, fresh, depth, out object value) ? value : fresh);
                    }
                    IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (t.IsArray) list[i] = items[i];
                        else list.Add(items[i]);
                    }
                    result = list;
                    return true;
                case JsonValueKind.Object:
                    if (IsLeaf(t) || ElementType(t) != null) return false;
                    result = ReadObject(e, t, current ?? CreateInstance(t), depth);
                    return true;
                default:
                    return false;
            }
        }
    }
}
