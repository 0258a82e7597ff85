// Stand-in for Unity's Time, Input, Screen, Debug, Application, PlayerPrefs, SystemInfo, Handheld and related enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_Realtime;
        static float s_Delta;
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;
        public static float time { get { return (float)s_Time; } }
        /// <summary>
        /// This returns the total scaled time and is never reset on a scene load. Unity resets it
        /// when a level loads.
        /// </summary>
        public static float timeSinceLevelLoad { get { return (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static float deltaTime { get { return s_Delta; } }
        /// <summary>
        /// This is the plain deltaTime with no smoothing. Unity returns a smoothed value.
        /// </summary>
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
        /// <summary>
        /// This is the scaled frame time, unlike Unity, where it is the time of the last fixed
        /// step.
        /// </summary>
        public static float fixedTime { get { return (float)s_Time; } }
        internal static void BeginFrame()
        {
            frameCount++;
            // maximumDeltaTime is never applied, so a long frame is not clamped. Unity caps
            // deltaTime at that value.
            s_Delta = EngineHost.FrameTime * timeScale;
            s_Time += s_Delta;
            s_Unscaled += EngineHost.FrameTime;
            // Real time advances by the host frame time and not by the wall clock, unlike Unity.
            s_Realtime += EngineHost.FrameTime;
        }
        internal static void Reset() { s_Time = s_Unscaled = s_Realtime = 0; s_Delta = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        static Vector3 s_HostPos, s_Pos, s_PrevPos;
        static bool s_HostPressed, s_Pressed, s_Down, s_Up;
        static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;

        internal static void SetHostMouse(Vector3 p, bool pressed) { s_HostPos = p; s_HostPressed = pressed; }
        internal static void PressHostKey(KeyCode k) { s_PendingKeys.Add(k); }
        internal static void BeginFrame()
        {
            s_PrevPos = s_Pos;
            s_Pos = s_HostPos;
            s_Down = s_HostPressed && !s_Pressed;
            s_Up = !s_HostPressed && s_Pressed;
            s_Pressed = s_HostPressed;
            s_KeysUp.Clear();
            foreach (var k in s_KeysDown) s_KeysUp.Add(k);
            s_KeysDown.Clear();
            foreach (var k in s_PendingKeys) s_KeysDown.Add(k);
            s_PendingKeys.Clear();
        }
        internal static void Reset()
        {
            s_HostPos = s_Pos = s_PrevPos = Vector3.zero;
            s_HostPressed = s_Pressed = s_Down = s_Up = false;
            s_PendingKeys.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear();
        }

        public static Vector3 mousePosition { get { return s_Pos; } }
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always give false. Unity reports those
        /// buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static int touchCount { get { return s_Pressed || s_Up ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            Vector2 d = (Vector2)(s_Pos - s_PrevPos);
            TouchPhase ph = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : d.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = s_Pos, deltaPosition = d, phase = ph, tapCount = 1, deltaTime = Time.deltaTime };
        }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>
        /// A key pressed by the host is held for exactly one frame, so GetKey is true only in the
        /// frame GetKeyDown is. Unity keeps GetKey true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>
        /// Every key seen as down is reported as released in the next frame, whether or not the
        /// host released it.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static bool anyKeyDown { get { return s_KeysDown.Count > 0 || s_Down; } }
        public static bool anyKey { get { return s_KeysDown.Count > 0 || s_Pressed; } }
        /// <summary>
        /// This always gives 0, unlike Unity, which reads the input axis configured under that
        /// name.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class Debug
    {
        /// <summary>
        /// This is fixed at false, while Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        static void Out(string s) { var o = EngineHost.Output; if (o != null) o(s); }
        public static void Log(object message) { Out(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// The context argument is ignored here. Unity uses it to link the console entry to that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Out("Warning: " + (message == null ? "Null" : message.ToString())); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Out("Error: " + (message == null ? "Null" : message.ToString())); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Out("Exception: " + e); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void Assert(bool condition) { if (!condition) Out("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Out("Assertion failed: " + message); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
        Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }

    public static class Application
    {
        static string s_DataPath;
        static string s_PersistentPath;
        public static string dataPath
        {
            get { return s_DataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
            set { s_DataPath = value; }
        }
        public static string persistentDataPath
        {
            get { return s_PersistentPath ?? Path.Combine(Path.GetTempPath(), "unity-persistent"); }
            set { s_PersistentPath = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// This is fixed at false, unlike Unity, which gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.match3";
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static bool genuine { get { return true; } }
        /// <summary>
        /// This only sets the host flag and writes a line of output. Unity closes the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; EngineHost.Output("Application.Quit"); }
        /// <summary>
        /// No browser is opened here, only a line is written, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Output("Application.OpenURL " + url); }
    }

    /// <summary>Key/value store kept in a file (PlayerPrefs.txt) under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_LoadedFrom;
        const string FileName = "PlayerPrefs.txt";

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        internal static void Reload() { s_Values = null; s_LoadedFrom = null; }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values != null && s_LoadedFrom == path) return s_Values;
                s_Values = new Dictionary<string, string>();
                s_LoadedFrom = path;
                try
                {
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab <= 0) continue;
                            s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return s_Values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        // Values are stored with a type prefix: i:, f:, s:
        static void Set(string key, string v) { Values[key] = v; Save(); }
        static bool TryGet(string key, char kind, out string v)
        {
            v = null;
            if (key == null || !Values.TryGetValue(key, out string raw) || raw.Length < 2 || raw[0] != kind) return false;
            v = raw.Substring(2);
            return true;
        }

        /// <summary>
        /// Each setter rewrites the whole file at once. Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + (value ?? "")); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return TryGet(key, 'i', out string v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return TryGet(key, 'f', out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (key != null && Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            var v = Values;
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                var sb = new StringBuilder();
                foreach (var kv in v) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This gives the same fixed string every time, unlike Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
        public static string deviceModel { get { return "Stand-in Phone"; } }
    }


    public static class Handheld
    {
        /// <summary>
        /// No device vibrates here, only a line is written.
        /// </summary>
        public static void Vibrate() { EngineHost.Output("Handheld.Vibrate"); }
    }
}
