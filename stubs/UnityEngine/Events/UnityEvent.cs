// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T..>: a list of listeners run in the
// order they were added; Invoke runs a snapshot, so listeners may add or remove during it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void Add(Delegate call) { if (call != null) m_Calls.Add(call); }
        protected void Remove(Delegate call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        protected Delegate[] Snapshot() { return m_Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // A persistent call as a prefab sets it (Instantiate keeps it): m_MethodName, without arguments,
        // on m_Target; it runs before the listeners added in code.
        public Object m_Target;
        public string m_MethodName;

        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            if (m_Target != null) m_Target.GetType().GetMethod(m_MethodName, Type.EmptyTypes).Invoke(m_Target, null);
            foreach (UnityAction call in Snapshot()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Snapshot()) call(arg0); }
    }
}
