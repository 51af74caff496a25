// Stand-in for Unity's prefab assets: reads the plain prefab format (`<path>.prefab.json`: name, active, tag, layer,
// position, euler, scale, components with their fields by name, children) into an asset hierarchy that is never
// awake; Instantiate copies it. Fields are bound here, before any Awake of a copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file),
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var bindings = new List<(Component, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, bindings);
            foreach (var (c, entry) in bindings) Bind(c, entry, root, file);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> bindings)
        {
            JsonElement[] comps = e.TryGetProperty("components", out JsonElement ca) ? ca.EnumerateArray().ToArray() : new JsonElement[0];
            bool rect = comps.Any(c => c.GetProperty("type").GetString() == "RectTransform");
            var go = new GameObject(e.GetProperty("name").GetString(), true, rect ? typeof(RectTransform) : typeof(Transform));
            if (e.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            Transform t = go.transform;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            if (e.TryGetProperty("position", out JsonElement p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3), null, null);
            if (e.TryGetProperty("euler", out JsonElement r)) t.localRotation = Quaternion.Euler((Vector3)Convert(r, typeof(Vector3), null, null));
            if (e.TryGetProperty("scale", out JsonElement s)) t.localScale = (Vector3)Convert(s, typeof(Vector3), null, null);
            var claimed = new HashSet<Component>();
            foreach (JsonElement c in comps)
            {
                Type type = ResolveType(c.GetProperty("type").GetString());
                Component comp = typeof(Transform).IsAssignableFrom(type) ? t
                    // a component that [RequireComponent] added already is bound by its own entry, not added twice
                    : go.m_Components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? go.CreateComponent(type);
                claimed.Add(comp);
                bindings.Add((comp, c));
            }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Build(child, t, bindings);
            return go;
        }

        internal static Type ResolveType(string name)
        {
            if (s_Types.TryGetValue(name, out Type t)) return t;
            Engine.LoadGameAssemblies();
            t = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .Where(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract)
                .OrderBy(x => x.Assembly.GetName().Name == "Assembly-CSharp" ? 0 : 1).FirstOrDefault();
            if (t == null) throw new InvalidDataException("Prefab component type not found: " + name);
            return s_Types[name] = t;
        }

        static void Bind(Component c, JsonElement entry, GameObject root, string file)
        {
            foreach (JsonProperty prop in entry.EnumerateObject())
            {
                if (prop.Name == "type") continue;
                Type owner = c.GetType();
                FieldInfo f = FindField(owner, prop.Name);
                // When no field matches, a property of that name is bound through its setter.
                // Unity's serializer restores fields only.
                PropertyInfo pi = f == null ? owner.GetProperty(prop.Name, Members) : null;
                Type memberType = f?.FieldType ?? pi?.PropertyType;
                // A key that names no member aborts the whole load with InvalidDataException, and
                // the nested-object branch of Convert does the same for a missing field. Unity's
                // loader drops serialized data that matches no field and loads the rest.
                if (memberType == null) throw new InvalidDataException($"{file}: {owner.Name} has no member {prop.Name}");
                if (typeof(UnityEventBase).IsAssignableFrom(memberType) && prop.Value.ValueKind == JsonValueKind.Array)
                {
                    var ev = (UnityEventBase)(f != null ? f.GetValue(c) : pi.GetValue(c));
                    foreach (JsonElement call in prop.Value.EnumerateArray()) AddCall(ev, call.GetString(), c.gameObject, root, file);
                    continue;
                }
                object value = Convert(prop.Value, memberType, root, file);
                if (f != null) f.SetValue(c, value); else pi.SetValue(c, value);
            }
            if (c.GetType().Assembly.GetName().Name == "Assembly-CSharp") FillDefaults(c);
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>"Component.Method" on the same object or "path:Component.Method", as set in the inspector.</summary>
        static void AddCall(UnityEventBase ev, string call, GameObject self, GameObject root, string file)
        {
            int colon = call.IndexOf(':');
            GameObject target = colon < 0 ? self : Find(root, call.Substring(0, colon), file).gameObject;
            string[] parts = call.Substring(colon + 1).Split('.');
            Component comp = target.GetComponent(ResolveType(parts[0]));
            MethodInfo m = comp == null ? null : Lifecycle.FindMethod(comp.GetType(), parts[1]);
            if (m == null) throw new InvalidDataException($"{file}: no {call}");
            ev.AddPersistentCall(comp, m);
        }

        static Transform Find(GameObject root, string path, string file)
        {
            Transform t = path == "" ? root.transform : root.transform.Find(path);
            if (t == null) throw new InvalidDataException($"{file}: no object at path '{path}'");
            return t;
        }

        internal static object Convert(JsonElement v, Type type, GameObject root, string file)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion)
                || type == typeof(Color) || type == typeof(Color32) || type == typeof(Rect))
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                float At(int i, float d) => i < n.Length ? n[i] : d;
                if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (type == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (type == typeof(Quaternion)) return n.Length == 3 ? Quaternion.Euler(n[0], n[1], n[2]) : new Quaternion(n[0], n[1], n[2], n[3]);
                if (type == typeof(Color32)) return new Color32((byte)At(0, 0), (byte)At(1, 0), (byte)At(2, 0), (byte)At(3, 255));
                if (type == typeof(Rect)) return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string s = v.GetString();
                if (s.StartsWith("@")) return Resources.Load(s.Substring(1), type == typeof(Object) ? typeof(Object) : type);
                Transform t = Find(root, s, file);
                if (type == typeof(GameObject)) return t.gameObject;
                if (type.IsAssignableFrom(typeof(Transform)) || type == typeof(RectTransform)) return t;
                return t.GetComponent(type) ?? throw new InvalidDataException($"{file}: no {type.Name} at '{s}'");
            }
            if (type.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array arr = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], type.GetElementType(), root, file), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], root, file));
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (JsonProperty prop in v.EnumerateObject())
            {
                FieldInfo f = FindField(type, prop.Name) ?? throw new InvalidDataException($"{file}: {type.Name} has no field {prop.Name}");
                f.SetValue(obj, Convert(prop.Value, f.FieldType, root, file));
            }
            return obj;
        }

        /// <summary>Unity's serializer never leaves a serialized string, array, list or [Serializable] class field null.</summary>
        static void FillDefaults(object o)
        {
            // Only types from Assembly-CSharp are filled, and the walk up the base classes stops
            // at the first class from another assembly. Unity's serializer also gives null
            // serialized strings, arrays, lists and classes empty values in serializable types
            // from other assemblies.
            for (Type t = o.GetType(); t != null && t.Assembly.GetName().Name == "Assembly-CSharp"; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType)
                        || typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(o, "");
                    else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsClass && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(f.FieldType);
                        f.SetValue(o, value);
                        if (!(value is IList)) FillDefaults(value);
                    }
                }
        }
    }
}
