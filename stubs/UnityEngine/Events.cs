// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent (runtime listeners, and the
// persistent calls a scene or prefab holds: a target object and a method name, copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        internal List<KeyValuePair<Object, string>> m_Persistent = new List<KeyValuePair<Object, string>>();
        public abstract void RemoveAllListeners();
        public int GetPersistentEventCount() { return m_Persistent.Count; }
        public Object GetPersistentTarget(int index) { return m_Persistent[index].Key; }
        public string GetPersistentMethodName(int index) { return m_Persistent[index].Value; }
        /// <summary>What the inspector's OnClick list holds: calls methodName (no arguments) on target.</summary>
        public void AddPersistentListener(Object target, string methodName) { m_Persistent.Add(new KeyValuePair<Object, string>(target, methodName)); }
        protected void InvokePersistent()
        {
            foreach (var p in m_Persistent.ToArray())
                if (p.Key != null)
                    p.Key.GetType().GetMethod(p.Value, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(p.Key, null);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke() { InvokePersistent(); foreach (var c in m_Calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in m_Calls.ToArray()) c(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in m_Calls.ToArray()) c(arg0, arg1); }
    }
}
