// Stand-in for Unity's assets (Sprite, Texture2D, TextAsset, AudioClip, Material, Shader, Font), Resources and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // ---- attributes (serialization) ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
        public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
    }

    // ---- assets ----
    public class Texture : Object
    {
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
        public Texture2D texture { get; set; }
        public float pixelsPerUnit { get; set; } = 100f;
        public Vector2 pivot { get; set; } = new Vector2(50, 50);
        /// <summary>
        /// Always centred on the origin, while Unity offsets the bounds by the pivot, so they agree
        /// only for a centred pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "Sprite" };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
        public string text
        {
            get
            {
                var b = m_Bytes;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        /// <summary>
        /// Fixed at 44100 samples, 44100 Hz and one channel whatever length is set, unlike Unity,
        /// where samples divided by frequency gives the length.
        /// </summary>
        public int samples { get { return 44100; } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 1; } }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader, where Unity returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { if (source != null) { shader = source.shader; color = source.color; name = source.name; } }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        /// <summary>
        /// Only _Color is stored; GetColor returns it for any name, SetFloat is ignored, GetFloat
        /// gives 0, SetTexture sets mainTexture for any name and HasProperty is always true, while
        /// a Unity material keeps each named property.
        /// </summary>
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
        public Color GetColor(string n) { return color; }
        public void SetFloat(string n, float v) { }
        public float GetFloat(string n) { return 0f; }
        public void SetTexture(string n, Texture t) { mainTexture = t; }
        public bool HasProperty(string n) { return true; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }



    /// <summary>Resources.Load: TextAssets from files under Application.dataPath/Resources; prefabs registered by the host;
    /// anything else is a blank placeholder named after the path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };

        /// <summary>The host gives a prefab template for a Resources path. The template is moved out of the scene
        /// (it never runs); Load returns it and Instantiate makes live copies.</summary>
        public static void RegisterPrefab(string path, GameObject template)
        {
            Engine.HideRoot(template);
            s_Prefabs[Norm(path)] = template;
        }
        internal static void ClearRegistry() { s_Prefabs.Clear(); s_Cache.Clear(); }
        static string Norm(string p) { return (p ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string p = Norm(path);
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                if (s_Prefabs.TryGetValue(p, out GameObject t) && t) return Pick(t, type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                TextAsset ta = LoadText(p);
                if (ta != null || type == typeof(TextAsset)) return ta;
            }
            // Unity returns null for a path with no asset, but here a blank object is made instead
            // and cached by type and path, so later loads return the same one.
            string key = type.FullName + ":" + p;
            if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object made;
            string last = p.Substring(p.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(last, false);
                go.isPlaceholder = true;
                made = Pick(go, type);
            }
            else made = Engine.MakeAsset(type, p); // a blank asset named after its path
            if (made != null) s_Cache[key] = made;
            return made;
        }
        static Object Pick(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            return go.GetComponent(type);
        }
        static TextAsset LoadText(string p)
        {
            string baseDir = Path.Combine(Application.dataPath, "Resources");
            foreach (var ext in s_TextExtensions)
            {
                string f = Path.Combine(baseDir, p + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(p) };
            }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var l = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) if (o is T t) l.Add(t);
            return l.ToArray();
        }
        public static Object[] LoadAll(string path, Type type)
        {
            var l = new List<Object>();
            string p = Norm(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.Combine(Application.dataPath, "Resources", p);
                if (Directory.Exists(dir))
                {
                    var files = Directory.GetFiles(dir);
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (var f in files)
                        if (Array.IndexOf(s_TextExtensions, Path.GetExtension(f)) >= 0)
                            l.Add(new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) });
                }
            }
            foreach (var kv in s_Prefabs)
                if ((kv.Key.StartsWith(p + "/") || p.Length == 0) && (type == typeof(GameObject) || type == typeof(Object))) l.Add(kv.Value);
            // Falls back to Load, so a path with nothing gives one placeholder, where Unity gives
            // an empty array.
            if (l.Count == 0 && type != typeof(TextAsset))
            {
                Object one = Load(p, type);
                if (one != null) l.Add(one);
            }
            return l.ToArray();
        }
    }
}
