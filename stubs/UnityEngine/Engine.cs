// Stand-in for the Unity player's core: object registry, lifecycle messages, frame loop, coroutines, Invoke,
// Destroy/Instantiate, serialized-field placeholders and scene loading. Internal; the host uses EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        // ---------------- registry ----------------
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<GameObject> s_HiddenRoots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Assembly s_StubAssembly = typeof(Engine).Assembly;
        const int PlaceholderArrayLength = 12;
        const int PlaceholderMaxDepth = 3;

        internal static void AddRoot(GameObject go)
        {
            go.m_Hidden = false;
            s_HiddenRoots.Remove(go);
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }
        internal static void AddHiddenRoot(GameObject go) { if (!s_HiddenRoots.Contains(go)) s_HiddenRoots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); s_HiddenRoots.Remove(go); }
        internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }

        /// <summary>Moves a root out of the scene (prefab template): it stops running, and what it holds never runs.</summary>
        internal static void HideRoot(GameObject go)
        {
            if ((object)go.m_Transform.m_Parent != null) go.m_Transform.SetParent(null, true);
            bool was = go.activeInHierarchy;
            s_Roots.Remove(go);
            go.m_Hidden = true;
            AddHiddenRoot(go);
            ActivationChanged(go, was);
        }

        internal static GameObject[] Roots() { return s_Roots.ToArray(); }
        internal static List<GameObject> AllSceneObjects()
        {
            var l = new List<GameObject>();
            foreach (var r in s_Roots.ToArray()) Collect(r, l);
            return l;
        }
        internal static void CollectTree(GameObject go, List<GameObject> l) { Collect(go, l); }
        static void Collect(GameObject go, List<GameObject> l)
        {
            if (go.m_Destroyed) return;
            l.Add(go);
            foreach (var c in go.m_Transform.m_Children.ToArray()) Collect(c.m_GameObject, l);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (var go in AllSceneObjects()) if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (var c in s_Components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) yield return c;
        }

        internal static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                try { t = a.GetType(name, false); } catch { }
                if (t != null) return t;
                try { foreach (var x in a.GetTypes()) if (x.Name == name && typeof(Component).IsAssignableFrom(x)) return x; } catch { }
            }
            return null;
        }

        // ---------------- components and lifecycle ----------------
        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (go.m_Destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: can't add abstract or non-component type " + type.Name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && go.GetComponentNoCreate(rt) == null) AddComponent(go, ConcreteType(rt) ?? rt, fill);
            Component c = CreateRaw(go, type);
            if (c == null) return null;
            if (fill) FillPlaceholders(c);
            if (c is Behaviour b) Refresh(b);
            return c;
        }

        static Component CreateRaw(GameObject go, Type type)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            return c;
        }

        internal static Component AddLazyComponent(GameObject go, Type type)
        {
            Type t = ConcreteType(type);
            if (t == null) return null;
            return AddComponent(go, t, true);
        }

        internal static Type ConcreteType(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (t == typeof(Collider2D)) return typeof(BoxCollider2D);
            if (t == typeof(Renderer)) return typeof(SpriteRenderer);
            if (t == typeof(UI.Graphic) || t == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
            if (t == typeof(UI.Selectable)) return typeof(UI.Button);
            return null;
        }

        /// <summary>Runs Awake/OnEnable/OnDisable so the component's state matches its object's activity and its enabled flag.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (b.m_Destroyed || !(b is MonoBehaviour mb)) return;
            bool goActive = mb.m_GameObject.activeInHierarchy;
            if (goActive && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.m_Destroyed) return;
                goActive = mb.m_GameObject.activeInHierarchy;
            }
            bool want = goActive && mb.m_Enabled;
            if (want && !mb.m_Live) { mb.m_Live = true; Call(mb, "OnEnable"); }
            else if (!want && mb.m_Live)
            {
                mb.m_Live = false;
                if (!goActive) StopCoroutines(mb, c => true);
                Call(mb, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.m_Destroyed || go.activeInHierarchy == wasActive) return;
            var list = new List<GameObject>();
            Collect(go, list);
            foreach (var g in list)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b) Refresh(b);
        }

        // ---------------- reflection calls ----------------
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
            s_Methods[key] = m;
            return m;
        }

        /// <summary>A lifecycle message (Awake, Start, Update...): no arguments; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            object r = Invoke(mb, m, null);
            if (r is IEnumerator e && !mb.m_Destroyed) StartCoroutine(mb, e, name);
        }

        // An exception repeating in the same component's per-frame method is printed once, not every frame.
        static readonly HashSet<string> s_Reported = new HashSet<string>();

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (Exception e)
            {
                Exception x = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                bool perFrame = m.Name == "Update" || m.Name == "LateUpdate" || m.Name == "FixedUpdate";
                // Unity logs such an exception each time it is thrown.
                if (!perFrame || s_Reported.Add(mb.m_InstanceID + "/" + m.Name + "/" + x.GetType().Name + "/" + x.Message)) Debug.LogException(x);
            }
            return null;
        }

        /// <summary>SendMessage/Invoke: a method of that name with one argument (when a value is given) or none.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = null;
            if (value != null) m = FindMethod(mb.GetType(), name, 1);
            if (m == null) m = FindMethod(mb.GetType(), name, 0);
            if (m == null && value == null) m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) } : null;
            object r = Invoke(mb, m, args);
            if (r is IEnumerator e && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, e, name);
            return true;
        }
        static object ConvertArg(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            try { return Convert.ChangeType(v, t); } catch { return v; }
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value != null ? 1 : 0) ?? FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) } : null;
            return Invoke(mb, m, args) as IEnumerator;
        }

        // ---------------- coroutines ----------------
        const int WaitNone = 0, WaitFrame = 1, WaitTime = 2, WaitRealtime = 3, WaitEndOfFrame = 4, WaitObject = 5;
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in s_Coroutines) if (c.m_Owner == (object)owner && !c.m_Done && which(c)) c.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return; // stopped from inside
                if (!moved) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                co.m_WaitFor = null;
                switch (y)
                {
                    case null:
                        co.m_Kind = WaitFrame; co.m_ResumeAt = Time.frameCount + 1; return;
                    case WaitForSeconds w:
                        co.m_Kind = WaitTime; co.m_ResumeAt = Time.s_Time + w.m_Seconds; return;
                    case WaitForEndOfFrame _:
                        co.m_Kind = WaitEndOfFrame; return;
                    case Coroutine c:
                        if (c.m_Done) { co.m_Kind = WaitFrame; co.m_ResumeAt = Time.frameCount + 1; return; }
                        co.m_Kind = WaitObject; co.m_WaitFor = c; return;
                    case CustomYieldInstruction cy:
                        co.m_Kind = WaitObject; co.m_WaitFor = cy; return;
                    case AsyncOperation op:
                        co.m_Kind = WaitObject; co.m_WaitFor = op; return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested); continue;
                    default:
                        co.m_Kind = WaitFrame; co.m_ResumeAt = Time.frameCount + 1; return;
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Kind)
            {
                case WaitFrame: return Time.frameCount >= co.m_ResumeAt;
                case WaitTime: return Time.s_Time >= co.m_ResumeAt - 1e-6;
                case WaitObject:
                    switch (co.m_WaitFor)
                    {
                        case Coroutine c: return c.m_Done;
                        case CustomYieldInstruction cy:
                            try { return !cy.keepWaiting; } catch (Exception e) { Debug.LogException(e); return true; }
                        case AsyncOperation op: return op.isDone;
                    }
                    return true;
                case WaitEndOfFrame: return false;
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                bool go = endOfFrame ? co.m_Kind == WaitEndOfFrame : Ready(co);
                if (go) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---------------- Invoke ----------------
        sealed class InvokeEntry { public MonoBehaviour Owner; public string Name; public double At; public float Rate; public bool Dead; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = mb, Name = name, At = Time.s_Time + Math.Max(0f, time), Rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in s_Invokes) if (e.Owner == (object)mb && (name == null || e.Name == name)) e.Dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (var e in s_Invokes) if (!e.Dead && e.Owner == (object)mb && (name == null || e.Name == name)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.Dead) continue;
                if (e.Owner.m_Destroyed) { e.Dead = true; continue; }
                if (Time.s_Time < e.At - 1e-6) continue;
                if (e.Rate > 0f) e.At += e.Rate; else e.Dead = true;
                if (!e.Owner.m_GameObject.activeInHierarchy) continue;
                if (!CallMessage(e.Owner, e.Name, null)) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
            }
            s_Invokes.RemoveAll(x => x.Dead);
        }

        // ---------------- Destroy ----------------
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<Object> s_Dying = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_PendingDestroy.FindAll(p => p.Key.m_Destroyed || p.Value <= Time.s_Time + 1e-6);
                if (due.Count == 0) return;
                s_PendingDestroy.RemoveAll(p => p.Key.m_Destroyed || p.Value <= Time.s_Time + 1e-6);
                foreach (var p in due) if (!p.Key.m_Destroyed) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || !s_Dying.Add(obj)) return;
            try
            {
                if (obj is GameObject go)
                {
                    var list = new List<GameObject>();
                    Collect(go, list);
                    foreach (var g in list)
                        foreach (var c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_Live && !mb.m_Destroyed) { mb.m_Live = false; Call(mb, "OnDisable"); }
                    foreach (var g in list)
                        foreach (var c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_Destroyed)
                            {
                                StopCoroutines(mb, x => true); CancelInvoke(mb, null);
                                if (mb.m_Awoken) Call(mb, "OnDestroy");
                            }
                    foreach (var g in list)
                    {
                        foreach (var c in g.m_Components) c.m_Destroyed = true;
                        g.m_Destroyed = true;
                    }
                    go.m_Transform.Detach();
                }
                else if (obj is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                }
                else if (obj is Component comp)
                {
                    if (comp is MonoBehaviour mb)
                    {
                        if (mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
                        StopCoroutines(mb, x => true); CancelInvoke(mb, null);
                        if (mb.m_Awoken) Call(mb, "OnDestroy");
                    }
                    comp.m_Destroyed = true;
                    comp.m_GameObject.m_Components.Remove(comp);
                }
                else obj.m_Destroyed = true;
            }
            finally { s_Dying.Remove(obj); }
        }

        static void Compact()
        {
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
        }

        // ---------------- Instantiate ----------------
        internal static Object Instantiate(Object original, Transform parent, bool setPos, Vector3 pos, Quaternion rot, bool worldStays)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component oc) src = oc.m_GameObject;
            if ((object)src == null)
            {
                Object a = original.CloneAsset();
                a.name = original.name + "(Clone)";
                return a;
            }
            if ((object)parent != null && parent.m_Destroyed) parent = null;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(src, null, map, pairs, src.m_PlaceholderDepth);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            clone.name = src.name + "(Clone)";

            Transform ct = clone.m_Transform, st = src.m_Transform;
            if ((object)parent != null)
            {
                ct.m_Parent = parent; parent.m_Children.Add(ct); clone.m_Hidden = false;
                if (setPos) { ct.position = pos; ct.rotation = rot; }
                else if (worldStays) { ct.position = st.position; ct.rotation = st.rotation; }
            }
            else
            {
                AddRoot(clone);
                if (setPos) { ct.localPosition = pos; ct.localRotation = rot; }
                else { ct.localPosition = st.position; ct.localRotation = st.rotation; }
            }
            ActivationChanged(clone, false);
            return map[original];
        }

        // The copy's placeholder depths count from its own root (a copy fills its fields as a fresh object would).
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, int depthBase)
        {
            var go = new GameObject(src.name, false, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isPlaceholder = src.isPlaceholder;
            go.m_PlaceholderDepth = Math.Max(0, src.m_PlaceholderDepth - depthBase);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, go.m_Transform));
            if ((object)parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); go.m_Hidden = false; }
            foreach (var c in src.m_Components.ToArray())
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component nc = CreateRaw(go, c.GetType());
                if (nc == null) continue;
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var ch in src.m_Transform.m_Children.ToArray())
                if (!ch.m_Destroyed) CloneTree(ch.m_GameObject, go.m_Transform, map, pairs, depthBase);
            return go;
        }

        // Copies what Unity would serialize: engine stand-in state, and the game's public or [SerializeField] fields.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(f, t.Assembly == s_StubAssembly)) continue;
                    if (TryCopyValue(f.GetValue(src), f.FieldType, map, 0, out object v)) f.SetValue(dst, v);
                }
        }

        static bool IsSerialized(FieldInfo f, bool engineType)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            // A null field is copied as null, whereas Unity's serializer gives the copy an empty
            // array or list, or a new instance of a serializable class.
            if (v == null) return IsSerializableType(declared);
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            Type t = v.GetType();
            if (v is Events.UnityEventBase ev)
            {
                var ne = (Events.UnityEventBase)Activator.CreateInstance(t);
                foreach (var p in ev.m_Persistent)
                    ne.m_Persistent.Add((p.target != null && map.TryGetValue(p.target, out var mt) ? mt : p.target, p.method, p.argument));
                result = ne; return true;
            }
            // Any struct is copied whole, unlike Unity, which copies only value types it can
            // serialize, such as its own and [Serializable] ones.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (depth > 7) return false;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var arr = (Array)v; Type et = t.GetElementType();
                if (!IsSerializableType(et)) return false;
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) { TryCopyValue(arr.GetValue(i), et, map, depth + 1, out object e); na.SetValue(e, i); }
                result = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                if (!IsSerializableType(et)) return false;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { TryCopyValue(x, et, map, depth + 1, out object e); nl.Add(e); }
                result = nl; return true;
            }
            if (IsSerializableClass(t))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (IsSerialized(f, false) && TryCopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out object fv)) f.SetValue(n, fv);
                result = n; return true;
            }
            return false;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !typeof(Events.UnityEventBase).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        // ---------------- placeholders ----------------
        static void FillPlaceholders(Component c)
        {
            // Each public or [SerializeField] Object-typed field that is still null gets a made-up
            // child object, component or asset, and each such array or list gets 12 of them; Unity
            // leaves an unassigned reference null.
            GameObject owner = c.m_GameObject;
            for (Type t = c.GetType(); t != null && t.Assembly != s_StubAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (typeof(Object).IsAssignableFrom(ft)) v = MakePlaceholder(ft, f.Name, owner);
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        Type et = ft.GetElementType();
                        var arr = Array.CreateInstance(et, PlaceholderArrayLength);
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(MakePlaceholder(et, f.Name + i, owner), i);
                        v = arr;
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                    {
                        Type et = ft.GetGenericArguments()[0];
                        var list = (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < PlaceholderArrayLength; i++) list.Add(MakePlaceholder(et, f.Name + i, owner));
                        v = list;
                    }
                    // what a scene saved as an empty list or array of values
                    else if ((ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(ft))
                        v = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft);
                    if (v != null) f.SetValue(c, v);
                }
        }

        static Object MakePlaceholder(Type t, string name, GameObject owner)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                int depth = owner.m_PlaceholderDepth + 1;
                if (depth > PlaceholderMaxDepth) return null;
                Type ct = t == typeof(GameObject) ? null : ConcreteType(t);
                if (t != typeof(GameObject) && ct == null && t != typeof(Component)) return null;
                GameObject child = NewPlaceholderChild(owner.m_Transform, name, depth);
                if (t == typeof(GameObject)) return child;
                if (t == typeof(Component) || typeof(Transform).IsAssignableFrom(ct)) return child.m_Transform;
                return AddComponent(child, ct, true);
            }
            return MakeAsset(t, name);
        }

        internal static Object MakeAsset(Type t, string name)
        {
            if (t.IsAbstract)
            {
                if (t == typeof(Texture)) t = typeof(Texture2D);
                else if (t == typeof(Object)) t = typeof(Sprite);
                else return null;
            }
            try
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch { return null; }
        }

        static GameObject NewPlaceholderChild(Transform parent, string name, int depth)
        {
            var go = new GameObject(name, false, false);
            go.isPlaceholder = true;
            go.m_PlaceholderDepth = depth;
            go.m_Transform.m_Parent = parent;
            parent.m_Children.Add(go.m_Transform);
            go.m_Hidden = false;
            return go;
        }

        internal static Transform CreatePlaceholderPath(Transform t, string path)
        {
            Transform cur = t;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = cur.FindExisting(part);
                if ((object)next == null) next = NewPlaceholderChild(cur, part, cur.m_GameObject.m_PlaceholderDepth + 1).m_Transform;
                cur = next;
            }
            return cur;
        }

        // ---------------- scenes ----------------
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_SceneOrder = new List<string>();
        internal static string s_ActiveScene = "";
        static string s_PendingScene;
        static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingAsync = new List<KeyValuePair<string, AsyncOperation>>();

        internal static void RequestScene(string name) { s_PendingScene = name; }
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            var op = new AsyncOperation();
            s_PendingAsync.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        static void RunSceneLoads()
        {
            // A request whose activation is allowed loads in full within one Step. Its progress
            // goes straight to 1 instead of rising gradually as Unity's can.
            foreach (var p in s_PendingAsync.ToArray())
            {
                if (!p.Value.allowSceneActivation) { p.Value.m_Progress = 0.9f; continue; }
                s_PendingAsync.Remove(p);
                LoadSceneNow(p.Key);
                p.Value.Complete();
            }
            if (s_PendingScene != null)
            {
                string n = s_PendingScene; s_PendingScene = null;
                LoadSceneNow(n);
            }
        }

        static void LoadSceneNow(string name)
        {
            if (!s_Scenes.TryGetValue(name, out Action setup))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var r in Roots()) if (!r.m_DontDestroy && !r.m_Destroyed) DestroyNow(r);
            s_ActiveScene = name;
            EngineHost.Output("Scene loaded: " + name);
            try { setup?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            SceneManagement.SceneManager.RaiseSceneLoaded(SceneManagement.SceneManager.GetActiveScene());
        }

        // ---------------- frame loop ----------------
        internal static void Step()
        {
            Input.BeginFrame();
            Time.BeginFrame();

            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per Step whatever time has passed, unlike Unity, which
            // runs it zero or more times a frame to keep a fixed timestep.
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, "FixedUpdate");
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Live && !mb.m_Destroyed)
                {
                    if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start"); if (!mb.m_Live || mb.m_Destroyed) continue; }
                    Call(mb, "Update");
                }
            EngineHost.RaiseFrameUpdate();
            RunInvokes();
            RunCoroutines(false);
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            RunSceneLoads();
            RunDestroys();
            Compact();
        }

        internal static void SendAll(string message, object arg)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy) CallMessage(mb, message, arg);
        }

        internal static void Reset()
        {
            // Objects are only flagged as destroyed, and no OnDisable or OnDestroy runs, unlike
            // Unity when play stops.
            foreach (var r in s_Roots.ToArray()) MarkDestroyed(r);
            foreach (var r in s_HiddenRoots.ToArray()) MarkDestroyed(r);
            foreach (var c in s_Components) c.m_Destroyed = true;
            s_Roots.Clear(); s_HiddenRoots.Clear(); s_Components.Clear(); s_Behaviours.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear(); s_Dying.Clear();
            s_PendingScene = null; s_PendingAsync.Clear(); s_ActiveScene = ""; s_Reported.Clear();
        }
        static void MarkDestroyed(GameObject go)
        {
            var l = new List<GameObject>();
            Collect(go, l);
            foreach (var g in l) { foreach (var c in g.m_Components) c.m_Destroyed = true; g.m_Destroyed = true; }
        }
    }
}
