// Stand-in for Unity's player loop internals: the message calls (Awake, OnEnable, Start, Update, ..., OnDestroy)
// in Unity's order, deferred Destroy, Invoke timers and the registry of live objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Live = new List<Component>();
        static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        sealed class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static void Clear()
        {
            Objects.Clear(); Live.Clear(); s_Destroys.Clear(); s_Invokes.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).ToArray();
                if (found.Length > 0) m = found[0];
            }
            s_Methods[(type, name)] = m;
            return m;
        }

        internal static void CallMessage(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb && name == "Start") mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static bool Eligible(Component c) => !c.m_Destroyed && c.LifecycleEnabled && c.gameObject.activeInHierarchy;

        /// <summary>A component was added to a live object: Awake, then OnEnable, at once if the object is active.</summary>
        internal static void Added(Component c)
        {
            if (c.gameObject.m_IsAsset) return;
            Live.Add(c);
            if (!c.gameObject.activeInHierarchy) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                CallMessage(c, "Awake");
            }
            if (Eligible(c) && !c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                CallMessage(c, "OnEnable");
            }
        }

        /// <summary>A freshly copied hierarchy joins the live objects and wakes where it is active.</summary>
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                if (!Objects.Contains(go)) Objects.Add(go);
                foreach (Component c in go.m_Components) if (!Live.Contains(c)) Live.Add(c);
            }
            ActiveChanged(root);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.m_Children.ToArray())
                foreach (GameObject go in Subtree(child.gameObject)) yield return go;
        }

        /// <summary>The object's activeInHierarchy may have changed: wake or disable its subtree.</summary>
        internal static void ActiveChanged(GameObject root)
        {
            if (root.m_IsAsset) return;
            foreach (GameObject go in Subtree(root).ToArray())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || go.m_Destroyed) continue;
                    if (go.activeInHierarchy) Wake(c);
                    else if (c.m_EnabledCalled)
                    {
                        c.m_EnabledCalled = false;
                        CallMessage(c, "OnDisable");
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.m_IsAsset || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) Wake(b);
            else if (b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                CallMessage(b, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            if (!s_Destroys.Any(d => ReferenceEquals(d.obj, obj))) s_Destroys.Add((obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    GameObject[] all = Subtree(go).ToArray();
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c.m_EnabledCalled) { c.m_EnabledCalled = false; CallMessage(c, "OnDisable"); }
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c.m_Awoken && !c.m_Destroyed) CallMessage(c, "OnDestroy");
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_Components) { c.m_Destroyed = true; Live.Remove(c); }
                        g.m_Destroyed = true;
                        Objects.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component comp:
                    if (comp.m_EnabledCalled) { comp.m_EnabledCalled = false; CallMessage(comp, "OnDisable"); }
                    if (comp.m_Awoken) CallMessage(comp, "OnDestroy");
                    comp.m_Destroyed = true;
                    comp.gameObject?.m_Components.Remove(comp);
                    Live.Remove(comp);
                    break;
                default:
                    // Objects that are neither game objects nor components are only marked
                    // destroyed here, with no messages; Unity also sends a ScriptableObject
                    // OnDisable and OnDestroy.
                    obj.m_Destroyed = true;
                    break;
            }
        }

        internal static void RunDestroys(bool all)
        {
            foreach (var d in s_Destroys.ToArray())
            {
                if (!all && d.at > Time.time + 1e-5f) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
            => s_Invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        internal static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (Object.IsNull(i.owner)) { s_Invokes.Remove(i); continue; }
                if (i.at > Time.time + 1e-5f || !s_Invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate; else s_Invokes.Remove(i);
                CallMessage(i.owner, i.method);
            }
        }

        static readonly List<Component> s_Snapshot = new List<Component>();

        /// <summary>Start for each active, enabled component that has not started yet.</summary>
        internal static void RunStarts()
        {
            for (int round = 0; round < 8; round++)
            {
                var pending = Live.Where(c => !c.m_Started && c.m_Awoken && Eligible(c)).ToArray();
                if (pending.Length == 0) return;
                foreach (Component c in pending) StartIfNeeded(c);
            }
        }

        static void StartIfNeeded(Component c)
        {
            if (c.m_Started || !Eligible(c)) return;
            c.m_Started = true;
            CallMessage(c, "Start");
        }

        internal static void Broadcast(string message)
        {
            s_Snapshot.Clear();
            s_Snapshot.AddRange(Live);
            foreach (Component c in s_Snapshot)
            {
                if (!Eligible(c) || FindMethod(c.GetType(), message) == null) continue;
                StartIfNeeded(c);
                if (Eligible(c)) CallMessage(c, message);
            }
        }

        /// <summary>OnApplicationPause/OnApplicationQuit reach every live behaviour, enabled or not.</summary>
        internal static void BroadcastAll(string message, object arg = null)
        {
            foreach (Component c in Live.ToArray())
                if (!c.m_Destroyed && c.m_Awoken) CallMessage(c, message, arg);
        }
    }
}
