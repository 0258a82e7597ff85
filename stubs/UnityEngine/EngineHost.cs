// Stand-in for the Unity player as seen by the console host and the tests: frames, input, scenes, reset.
//
// How the stand-in behaves (for the host and the game-side writers):
// - A frame (Step): input edges, time += FrameTime*timeScale, Start for new components, FixedUpdate (once),
//   Update, EngineHost.FrameUpdate (tweens), Invoke timers, coroutines, LateUpdate, WaitForEndOfFrame,
//   end-of-frame Destroy, pending scene load. Lifecycle methods are found by reflection (private ones too;
//   the most-derived declaration only). Exceptions are printed via Debug.LogException (a repeating one in
//   Update/LateUpdate/FixedUpdate once per component) and the frame goes on.
// - Scenes: SceneManager.LoadScene(name) loads at the end of the frame: every root not kept by
//   DontDestroyOnLoad is destroyed, "Scene loaded: <name>" is printed, the registered setup runs.
// - Placeholders: AddComponent fills each null field of a UnityEngine.Object type (public or [SerializeField],
//   not [HideInInspector]/[NonSerialized]/static/readonly) declared in a game class: GameObject/Component ->
//   an active child named after the field (isPlaceholder = true), assets -> blank ones named after the field,
//   arrays/List<> -> 12 entries named field0..field11. Children more than 3 placeholder levels deep stay null.
//   A placeholder answers Find/FindChild and GetComponent/GetComponentInChildren by creating what is asked.
//   To give real inspector values, create the object inactive (SetActive(false)), AddComponent, set the
//   fields, then SetActive(true): Awake runs on activation.
// - Prefabs: Resources.RegisterPrefab(path, template) moves the template out of the scene (it never runs);
//   Resources.Load(path) returns it and Instantiate makes active copies. An unregistered path gives a blank
//   placeholder template named after the path's last part. Instantiate copies serialized values (public or
//   [SerializeField] fields of plain, Unity-object, array, List<> or [Serializable] types) and points
//   references into the copied hierarchy at the copies; other fields keep their initializer values.
// - Every GameObject's transform is a RectTransform. Camera.main is the enabled Camera on an active object
//   tagged "MainCamera"; orthographicSize 6.4 on the 720x1280 screen makes 100 px per world unit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 1f / 30f;               // seconds per frame
        public static Action<string> Output = Console.WriteLine;  // Debug.Log, scene loads, android bridge, OpenURL
        public static bool QuitRequested;

        /// <summary>Raised each frame after the MonoBehaviours' Update (other stand-ins run their tweens here).</summary>
        public static event Action FrameUpdate;
        /// <summary>Raised by Reset after the world is wiped (other stand-ins drop their state here).</summary>
        public static event Action Resetting;

        public static void RegisterScene(string name, Action setup)
        {
            if (!Engine.s_Scenes.ContainsKey(name)) Engine.s_SceneOrder.Add(name);
            Engine.s_Scenes[name] = setup;
        }

        public static void Reset(string dataPath, string persistentDataPath)
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.ClearRegistry();
            QuitRequested = false;
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
            Resetting?.Invoke();
        }

        public static void Step() { Engine.Step(); }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void SetMouse(Vector3 screenPosition, bool pressed) { Input.SetHostMouse(screenPosition, pressed); }
        public static void PressKey(KeyCode key) { Input.PressHostKey(key); }

        public static void SendApplicationPause(bool paused) { Engine.SendAll("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focused) { Engine.SendAll("OnApplicationFocus", focused); }
        public static void SendApplicationQuit() { Engine.SendAll("OnApplicationQuit", null); }

        public static IEnumerable<GameObject> AllObjects() { return Engine.AllSceneObjects(); }
        public static string ActiveSceneName { get { return Engine.s_ActiveScene; } }

        internal static void RaiseFrameUpdate()
        {
            if (FrameUpdate == null) return;
            try { FrameUpdate(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
