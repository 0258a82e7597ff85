// Stand-in for Unity's UnityEngine.SceneManagement: scenes are setup actions the host registers (EngineHost.RegisterScene).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name ?? ""; } }
        public int buildIndex { get { return Engine.s_SceneOrder.IndexOf(m_Name); } }
        public bool isLoaded { get { return m_Name != null && m_Name == Engine.s_ActiveScene; } }
        public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public override string ToString() { return name; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return name.GetHashCode(); }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings { get { return Engine.s_SceneOrder.Count; } }
        /// <summary>
        /// This is fixed at 1. Unity counts the scenes currently loaded.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        /// <summary>Loads at the end of the current frame: non-DontDestroyOnLoad roots are destroyed, then the scene's setup runs.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(NameOf(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(NameOf(sceneBuildIndex)); }
        /// <summary>
        /// The mode is ignored, so Additive still replaces the current scene. Unity keeps the
        /// loaded scenes when loading additively.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestSceneAsync(NameOf(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestSceneAsync(NameOf(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
        public static Scene GetActiveScene() { return new Scene { m_Name = Engine.s_ActiveScene }; }
        public static Scene GetSceneByName(string name) { return new Scene { m_Name = name }; }
        public static Scene GetSceneByBuildIndex(int index) { return new Scene { m_Name = NameOf(index) }; }

        static string NameOf(string path)
        {
            string n = path ?? "";
            int slash = n.LastIndexOf('/'); if (slash >= 0) n = n.Substring(slash + 1);
            if (n.EndsWith(".unity")) n = n.Substring(0, n.Length - 6);
            return n;
        }
        static string NameOf(int index)
        {
            return index >= 0 && index < Engine.s_SceneOrder.Count ? Engine.s_SceneOrder[index] : "#" + index;
        }
        internal static void RaiseSceneLoaded(Scene s)
        {
            try { sceneLoaded?.Invoke(s, LoadSceneMode.Single); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
