// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject):
// a device stand-in that prints each call to EngineHost.Output and answers defaults.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;
        internal AndroidJavaObject(string className, bool quiet) { m_ClassName = className; }
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Print("new " + className, args);
        }

        internal static void Print(string what, object[] args)
        {
            if (args == null) { EngineHost.Output("[Android] " + what); return; }
            string a = string.Join(", ", args.Select(x => x == null ? "null" : x is AndroidJavaObject j ? j.m_ClassName : x.ToString()));
            EngineHost.Output("[Android] " + what + "(" + a + ")");
        }
        /// <summary>
        /// Each typed call answers with this: a new wrapper for object and class types, an empty
        /// string for string, and default(T) otherwise, where Unity returns the value the Java side
        /// gives.
        /// </summary>
        internal static T Default<T>(string className)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className, true);
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(className, true);
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Print(m_ClassName + "." + methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Print(m_ClassName + "." + methodName, args); return Default<T>(m_ClassName + "." + methodName); }
        public void CallStatic(string methodName, params object[] args) { Print(m_ClassName + "." + methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Print(m_ClassName + "." + methodName, args); return Default<T>(m_ClassName + "." + methodName); }
        public T Get<T>(string fieldName) { Print(m_ClassName + ".get " + fieldName, null); return Default<T>(m_ClassName + "." + fieldName); }
        public T GetStatic<T>(string fieldName) { Print(m_ClassName + ".get " + fieldName, null); return Default<T>(m_ClassName + "." + fieldName); }
        public void SetStatic<T>(string fieldName, T value) { Print(m_ClassName + ".set " + fieldName, new object[] { value }); }
        /// <summary>
        /// Empty, while Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal AndroidJavaClass(string className, bool quiet) : base(className, true) { }
        public AndroidJavaClass(string className) : base(className, true) { Print("class " + className, null); }
    }

}
