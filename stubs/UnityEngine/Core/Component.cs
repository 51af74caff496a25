// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: component access, enabled state,
// Invoke by name and coroutines (driven by Engine's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken, m_EnabledCalled, m_Started;
        internal virtual bool LifecycleEnabled => true;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject?.name ?? ""; set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal override bool LifecycleEnabled => m_Enabled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Lifecycle.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_EnabledCalled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Lifecycle.AddInvoke(this, methodName, time, -1f);
        /// <summary>
        /// A repeat rate of zero or less makes this a single call here, since RunInvokes repeats
        /// only positive rates; Unity instead rejects such a small repeat rate with an exception.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Lifecycle.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Lifecycle.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Lifecycle.CancelInvoke(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.m_Root == routine);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal float m_WaitUntil;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Runs the coroutines of all behaviours, one step per frame.</summary>
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_All.ToArray())
                if (c.m_Owner == (object)owner && match(c)) { c.m_Done = true; s_All.Remove(c); }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.m_Waiting)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.m_WaitUntil - 1e-5f;
                case Coroutine inner: return !endOfFrame && inner.m_Done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        /// <summary>Steps every coroutine whose wait is over (endOfFrame: those waiting for WaitForEndOfFrame).</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                if (Object.IsNull(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; s_All.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.m_Stack.Count > 0)
            {
                IEnumerator top = c.m_Stack.Peek();
                if (!top.MoveNext())
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Waiting = y;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
            c.m_Done = true;
            s_All.Remove(c);
        }
    }
}
