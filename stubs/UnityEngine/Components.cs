// Stand-in for Unity's built-in components: Camera, Physics2D and 2D colliders, renderers, ParticleSystem, Animator,
// Animation, AudioSource/AudioListener. Values only: nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// New cameras start orthographic with size 6.4 in this stub, unlike Unity, where an added
        /// Camera starts as a perspective camera with size 5.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 6.4f;
        public float fieldOfView = 60f;
        public float depth;
        public int cullingMask = -1;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.s_Components)
                    if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled && cam.m_GameObject.activeInHierarchy && cam.m_GameObject.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var l = new List<Camera>();
                foreach (var c in Engine.s_Components)
                    if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled && cam.m_GameObject.activeInHierarchy) l.Add(cam);
                return l.ToArray();
            }
        }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        // World units per screen pixel (orthographic: the screen height covers 2 * orthographicSize).
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>
        /// The mapping is orthographic whatever orthographic and fieldOfView hold, and camera
        /// rotation is ignored, unlike Unity, which projects through the camera's actual view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position; float k = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position; float k = UnitsPerPixel;
            return new Vector3((w.x - c.x) / k + Screen.width / 2f, (w.y - c.y) / k + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(ViewportToScreenPoint(v)); }
        public Vector3 WorldToViewportPoint(Vector3 w) { return ScreenToViewportPoint(WorldToScreenPoint(w)); }
        public void Render() { }
    }


    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>
        /// Only Default and UI resolve here; the other built-in names such as Water and all project
        /// layers give -1, whereas Unity resolves every named layer.
        /// </summary>
        public static int NameToLayer(string name) { return name == "UI" ? 5 : name == "Default" ? 0 : -1; }
        public static string LayerToName(int layer) { return layer == 5 ? "UI" : layer == 0 ? "Default" : ""; }
        public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    // ---------------- 2D physics (point queries only) ----------------
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        /// <summary>World-space box (center, size) or circle test.</summary>
        internal abstract bool Holds(Vector2 p);
        public bool OverlapPoint(Vector2 p) { return isActiveAndEnabled && Holds(p); }
        public Bounds bounds { get { return GetBounds(); } }
        internal abstract Bounds GetBounds();
        protected Vector2 WorldCenter
        {
            get { Vector3 s = transform.lossyScale, p = transform.position; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box stays axis-aligned and ignores the transform's rotation, unlike Unity's
        /// collider, which turns with its object.
        /// </summary>
        internal override bool Holds(Vector2 p)
        {
            Vector3 s = transform.lossyScale; Vector2 c = WorldCenter;
            float hx = Math.Abs(size.x * s.x) / 2f, hy = Math.Abs(size.y * s.y) / 2f;
            return p.x >= c.x - hx && p.x <= c.x + hx && p.y >= c.y - hy && p.y <= c.y + hy;
        }
        internal override Bounds GetBounds()
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(WorldCenter, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override bool Holds(Vector2 p) { return (p - WorldCenter).sqrMagnitude <= WorldRadius * WorldRadius; }
        internal override Bounds GetBounds() { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(2 * r, 2 * r, 0)); }
    }


    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.m_GameObject.layer)) != 0; }

        /// <summary>The active, enabled collider holding the point; the most recently created one if several.</summary>
        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            var all = Engine.s_Components;
            for (int i = all.Count - 1; i >= 0; i--)
                if (all[i] is Collider2D c && !c.m_Destroyed && InMask(c, layerMask) && c.OverlapPoint(point)) return c;
            return null;
        }
    }

    // ---------------- renderers ----------------
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        /// <summary>
        /// True whenever the renderer is enabled on an active object, unlike Unity, where isVisible
        /// means some camera currently sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        Material m_Material;
        /// <summary>
        /// material and sharedMaterial are one and the same object here, whereas Unity's material
        /// getter gives this renderer its own copy.
        /// </summary>
        public Material material { get { if (m_Material == null) m_Material = new Material { name = "Default-Material" }; return m_Material; } set { m_Material = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 sz = sprite != null ? sprite.bounds.size : Vector3.zero;
                return new Bounds(transform.position, new Vector3(Math.Abs(sz.x * s.x), Math.Abs(sz.y * s.y), 0));
            }
        }
    }


    // ---------------- particles ----------------
    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        /// <summary>
        /// playOnAwake is stored but never acts, so isPlaying stays false until Play is called,
        /// unlike Unity, which starts an enabled system set to play on awake.
        /// </summary>
        public bool playOnAwake = true;
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isPaused { get { return false; } }
        public bool IsAlive() { return m_Playing; }
        public bool IsAlive(bool withChildren) { return m_Playing; }
        public int particleCount { get { return 0; } }
        public void Play() { m_Playing = true; }
        public void Play(bool withChildren) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { m_Playing = false; }
        public void Pause() { }
        public void Pause(bool withChildren) { }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
        MainModule m_Main;
        public MainModule main { get { return m_Main ?? (m_Main = new MainModule()); } }
        public sealed class MainModule
        {
            public float duration = 5f;
            public bool loop = true;
            public float simulationSpeed = 1f;
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
            public MinMaxCurve startSize = new MinMaxCurve(1f);
            public MinMaxCurve startLifetime = new MinMaxCurve(5f);
            public MinMaxCurve startSpeed = new MinMaxCurve(5f);
            public int maxParticles = 1000;
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }
    }

    // ---------------- animation ----------------


    /// <summary>Keeps the state and parameters it is given; nothing animates.</summary>
    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion;
        string m_State;
        float m_StateStart;
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; m_StateStart = Time.time; }
        public void CrossFade(string stateName, float t) { Play(stateName); }
        /// <summary>
        /// A trigger stays set until ResetTrigger because nothing consumes it, unlike Unity, where
        /// the transition that fires clears it.
        /// </summary>
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        public void SetBool(string name, bool v) { m_Params[name] = v; }
        public bool GetBool(string name) { return m_Params.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int v) { m_Params[name] = v; }
        public int GetInteger(string name) { return m_Params.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float v) { m_Params[name] = v; }
        public float GetFloat(string name) { return m_Params.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void Rebind() { }
        public void Update(float dt) { }
    }


    // ---------------- audio (silent) ----------------
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        /// <summary>
        /// time is a plain field that never advances, unlike Unity, where it follows the playback
        /// position.
        /// </summary>
        public float time;
        bool m_Playing;
        float m_Until;
        public bool isPlaying { get { return m_Playing && (loop || Time.unscaledTime < m_Until); } }
        public void Play() { m_Playing = true; m_Until = Time.unscaledTime + (clip != null ? clip.length : 0f); }
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// The delay is ignored and play counts as starting at once, unlike Unity, which waits out
        /// the delay.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
