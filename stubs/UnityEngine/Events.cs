// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent (runtime listeners, and the
// persistent calls a scene or prefab holds: a target object, a method name and its argument, copied by Instantiate).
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
        internal List<(Object target, string method, object argument)> m_Persistent = new List<(Object, string, object)>();
        public abstract void RemoveAllListeners();
        public int GetPersistentEventCount() { return m_Persistent.Count; }
        public Object GetPersistentTarget(int index) { return m_Persistent[index].target; }
        public string GetPersistentMethodName(int index) { return m_Persistent[index].method; }
        /// <summary>What the inspector's OnClick list holds: calls methodName on target, with the argument set
        /// there (none, or one bool, int, float, string or object).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) { m_Persistent.Add((target, methodName, argument)); }
        protected void InvokePersistent()
        {
            foreach (var p in m_Persistent.ToArray())
                if (p.target != null)
                {
                    object[] args = p.argument == null ? new object[0] : new[] { p.argument };
                    System.Reflection.MethodInfo m = null;
                    for (Type t = p.target.GetType(); m == null && t != null; t = t.BaseType)
                        m = Array.Find(t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly),
                            x => x.Name == p.method && x.GetParameters().Length == args.Length);
                    m.Invoke(p.target, args);
                }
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
        /// <summary>
        /// Unlike Unity, whose generic UnityEvent types also run their persistent calls, this
        /// Invoke calls only the runtime listeners. The two-argument Invoke below does the same, so
        /// calls added with AddPersistentListener never fire through the generic events here.
        /// </summary>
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
