// Stand-in for Unity's Instantiate copy: builds the new hierarchy and copies each component's serialized state,
// pointing references into the copy (Unity's serialization rules for the game's scripts; all state for engine types).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyNode(source, null, map, pairs);
            Func<Object, Object> remap = o => o != null && map.TryGetValue(o, out Object m) ? m : o;
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, remap);
                // ICloneHook has no counterpart in Unity: a component that implements it gets
                // OnCloned after its fields are copied, with the same remap, so it can point its
                // own references into the copy.
                if (to is ICloneHook hook) hook.OnCloned(from, remap);
            }
            return copy;
        }

        static GameObject CopyNode(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, true, source.transform.GetType())
            {
                tag = source.tag, layer = source.layer
            };
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_IsAsset = false;
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add((source.transform, go.transform));
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform.m_Children)
                CopyNode(child.gameObject, t, map, pairs);
            return go;
        }

        /// <summary>Engine and plug-in stand-ins keep their state in plain fields: all of it is copied.</summary>
        static bool IsEngineType(Type t) => t.Assembly == s_Engine || t.Assembly.GetName().Name is string n && n != "Assembly-CSharp" && !n.EndsWith("Tests");

        /// <summary>Copies what Unity would serialize from one component into its copy.</summary>
        internal static void CopyFields(Component from, Component to, Func<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(Transform)) break;
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, engine));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]) && !t.GetGenericArguments()[0].IsGenericType;
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable || t.Namespace == "UnityEngine" && t.IsValueType;
        }

        static object CopyValue(object value, Type type, Func<Object, Object> map, bool engine)
        {
            switch (value)
            {
                // A null field of a [Serializable] class type stays null in the copy here, whereas
                // Unity's serializer, which has no null for such fields, gives the copy a new
                // empty instance.
                case null: return null;
                case Object o: return map(o);
                case string _: return value;
                case UnityEventBase ev: return ev.CloneWithMap(map);
                case Array a:
                    {
                        var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), a.GetType().GetElementType(), map, engine), i);
                        return r;
                    }
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    {
                        var r = (IList)Activator.CreateInstance(value.GetType());
                        Type el = value.GetType().GetGenericArguments()[0];
                        foreach (object x in list) r.Add(CopyValue(x, el, map, engine));
                        return r;
                    }
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum) return value;
            if (vt.IsValueType && vt.Namespace == "UnityEngine") return value;
            if (engine && !vt.IsSerializable) return value;
            // A [Serializable] class or struct is copied field by field, as Unity's serializer does.
            object copy = vt.IsValueType ? value : Activator.CreateInstance(vt, true);
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, engine));
            return copy;
        }
    }
}
