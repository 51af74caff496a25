// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>):
// inspector-style persistent calls run first, then runtime listeners, over a copy taken at Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // One call: its target (skipped once a destroyed UnityEngine.Object, as in Unity) and how to run it.
        private sealed class Call
        {
            public object Target;
            public MethodInfo Method;
            public Action<object> Run;
        }

        private readonly List<Call> m_PersistentCalls = new List<Call>();
        private readonly List<Call> m_Calls = new List<Call>();

        // The event's argument type, or null when it has none.
        internal virtual Type ArgumentType => null;

        // Removes the runtime listeners only; persistent (inspector) calls stay, as in Unity.
        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        protected void AddCall(Delegate listener, Action<object> run)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            m_Calls.Add(new Call { Target = listener.Target, Run = run });
        }

        // Stand-in: an inspector-style call of method on target, with no argument or with the event's argument.
        internal void AddPersistentCall(Object target, MethodInfo method)
        {
            if (method == null) throw new ArgumentNullException(nameof(method));
            if (method.IsStatic || ReferenceEquals(target, null) || !method.DeclaringType.IsInstanceOfType(target))
                throw new ArgumentException($"{method.DeclaringType}.{method.Name} is not a method of {target}");
            ParameterInfo[] parameters = method.GetParameters();
            bool takesArgument = parameters.Length == 1 && ArgumentType != null
                && parameters[0].ParameterType.IsAssignableFrom(ArgumentType);
            if (parameters.Length != 0 && !takesArgument)
                throw new ArgumentException($"{method.DeclaringType}.{method.Name} does not fit a {GetType().Name}");
            m_PersistentCalls.Add(new Call
            {
                Target = target,
                Method = method,
                Run = arg => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                    takesArgument ? new[] { arg } : null, null),
            });
        }

        // Stand-in for Instantiate: a new event of the same type with the persistent calls only, targets mapped.
        internal UnityEventBase CloneWithMap(Func<Object, Object> map)
        {
            UnityEventBase clone = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Call call in m_PersistentCalls)
            {
                Object target = (Object)call.Target;
                Object mapped = map != null ? map(target) : null;
                clone.AddPersistentCall(ReferenceEquals(mapped, null) ? target : mapped, call.Method);
            }
            return clone;
        }

        protected void InvokeCalls(object arg)
        {
            List<Call> execute = new List<Call>(m_PersistentCalls);
            execute.AddRange(m_Calls);
            foreach (Call call in execute)
            {
                if (call.Target is Object obj && obj == null) continue;
                call.Run(arg);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call, arg => call());
        }

        public void Invoke()
        {
            InvokeCalls(null);
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        internal override Type ArgumentType => typeof(T0);

        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call, arg => call((T0)arg));
        }

        public void Invoke(T0 arg0)
        {
            InvokeCalls(arg0);
        }
    }
}
