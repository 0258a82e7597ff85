// Stand-in for Unity's GameObject: name, tag, layer, activity, components, placeholders, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_DontDestroy;
        /// <summary>True for a root held out of the scene (a prefab template): it and its children never run.</summary>
        [NonSerialized] internal bool m_Hidden;
        [NonSerialized] internal int m_PlaceholderDepth;
        /// <summary>A placeholder answers Find(name) and GetComponent&lt;T&gt;() by creating the child or component on first use.</summary>
        public bool isPlaceholder;
        [NonSerialized] string m_Tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene) : this(name, inScene, true) { }
        /// <summary>register=false: attached nowhere (hidden, inactive in hierarchy) until the engine places it.</summary>
        internal GameObject(string name, bool inScene, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain Transform unless
            // the object is UI.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.s_Components.Add(m_Transform);
            if (!register) m_Hidden = true;
            else if (inScene) Engine.AddRoot(this);
            else { m_Hidden = true; Engine.AddHiddenRoot(this); }
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub and null becomes Untagged, while Unity
        /// throws for a tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return m_Tag == t; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return (object)p == null ? !m_Hidden : p.m_GameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Returns the active scene for every object, where Unity returns the scene the object
        /// belongs to.
        /// </summary>
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

        /// <summary>Obsolete Unity API: activeInHierarchy to read, SetActive to write.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        /// <summary>Obsolete Unity API: sets activeSelf on this object and all its children.</summary>
        public void SetActiveRecursively(bool value)
        {
            if (m_Destroyed) return;
            var list = new List<GameObject>();
            Engine.CollectTree(this, list);
            foreach (var g in list) g.m_ActiveSelf = value;
            foreach (var g in list)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b) Engine.Refresh(b);
        }
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActivationChanged(this, was);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type, true); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            if (isPlaceholder && !m_Destroyed) return Engine.AddLazyComponent(this, type);
            return null;
        }
        internal Component GetComponentNoCreate(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
            if (isPlaceholder && !m_Destroyed)
            {
                Type t = Engine.FindType(type);
                if (t != null) return Engine.AddLazyComponent(this, t);
            }
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in m_Components) if (!c.m_Destroyed && c is T) l.Add((T)(object)c);
            return l.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = FindInChildren(this, type, includeInactive);
            if (found == null && isPlaceholder && !m_Destroyed) return Engine.AddLazyComponent(this, type);
            return found;
        }
        static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            // Only activeSelf is checked, starting from this object, so an object under an
            // inactive parent is still searched; Unity's version without includeInactive skips
            // objects that are not active in the hierarchy.
            if (!includeInactive && !go.m_ActiveSelf) return null;
            foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            foreach (var ch in go.m_Transform.m_Children.ToArray())
            {
                var r = FindInChildren(ch.m_GameObject, type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            CollectInChildren(this, typeof(T), includeInactive, true, o => l.Add((T)(object)o));
            return l.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            CollectInChildren(this, type, includeInactive, true, l.Add);
            return l.ToArray();
        }
        internal static void CollectInChildren(GameObject go, Type type, bool includeInactive, bool top, Action<Component> add)
        {
            if (!includeInactive && !go.m_ActiveSelf) return;
            foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) add(c);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) CollectInChildren(ch.m_GameObject, type, includeInactive, false, add);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                foreach (var c in t.m_GameObject.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        /// <summary>
        /// includeInactive is ignored, and as in GetComponentInParent above, inactive ancestors are
        /// always searched; Unity skips them unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                foreach (var c in t.m_GameObject.m_Components) if (!c.m_Destroyed && c is T) l.Add((T)(object)c);
            return l.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) any |= Engine.CallMessage(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// options is ignored, so no error is logged when nothing receives the message, unlike
        /// Unity with RequireReceiver; the same holds for BroadcastMessage below.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                t.m_GameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (var ch in m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.activeInHierarchy) ch.m_GameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        // ---- static finds (active scene objects only) ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            // A leading slash is trimmed away, so "/A" matches any object named A, while in Unity
            // a leading slash limits the search to root objects.
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            if (slash >= 0)
            {
                string first = path.Substring(0, slash), rest = path.Substring(slash + 1);
                foreach (var r in Engine.Roots())
                    if (r.name == first && r.activeInHierarchy)
                    {
                        Transform t = r.m_Transform.FindExisting(rest);
                        if ((object)t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                    }
                return null;
            }
            foreach (var go in Engine.AllSceneObjects()) if (go.name == path && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just yields null here, where Unity throws.
            foreach (var go in Engine.AllSceneObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in Engine.AllSceneObjects()) if (go.m_Tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }
}
