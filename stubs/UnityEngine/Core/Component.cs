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
        public bool CompareTag(string t) => m_GameObject.tag == t;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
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
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Lifecycle.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Lifecycle.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Lifecycle.CancelInvoke(this, methodName);
        public bool IsInvoking() => Lifecycle.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Lifecycle.IsInvoking(this, methodName);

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
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Lifecycle.FindMethod(GetType(), methodName);
            object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine((IEnumerator)r);
        }
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.m_Root == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.m_Method == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_Method;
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
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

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
                case WaitForSeconds _: case WaitForSecondsRealtime _: return !endOfFrame && Time.time >= c.m_WaitUntil - 1e-5f;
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
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.m_Stack.Push(nested); continue; }
                if (y is CustomYieldInstruction custom) { c.m_Stack.Push(custom); c.m_Waiting = null; return; }
                c.m_Waiting = y;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
                if (y is WaitForSecondsRealtime wr) c.m_WaitUntil = Time.time + wr.m_Seconds;
                return;
            }
            c.m_Done = true;
            s_All.Remove(c);
        }
    }
}
