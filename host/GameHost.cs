// The start: this console host plays the part of the Unity player. It registers the game's scenes
// with the engine stand-in, loads MainScene, runs frames and passes a player's actions on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    public bool Finished { get; private set; }

    /// <summary>Boots the game with its saves in persistentPath, as the player starts the app.</summary>
    public GameHost(string persistentPath, bool china = false, string scene = "MainScene")
    {
        Directory.CreateDirectory(persistentPath);
        EngineHost.Reset(AppContext.BaseDirectory, persistentPath);
        EngineHost.QuitRequested = false;
        ForgetLastRun();
        InitGame.isChina = china;
        EngineHost.RegisterScene("MainScene", Scenes.MainScene);
        EngineHost.RegisterScene("LevelScene", Scenes.LevelScene);
        EngineHost.RegisterScene("GameScene", Scenes.GameScene);
        EngineHost.RegisterScene("LevelEditor", Scenes.LevelEditor);
        Scenes.RegisterPanels();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        EngineHost.Step();
        if (scene == "MainScene") return;
        // Another scene starts after the boot (InitGame.Start, in MainScene's first frame), in place of the map.
        Action toScene = null;
        toScene = () => { EngineHost.FrameUpdate -= toScene; UnityEngine.SceneManagement.SceneManager.LoadScene(scene); };
        EngineHost.FrameUpdate += toScene;
        EngineHost.Step();
    }

    static Dictionary<FieldInfo, object> firstStatics;

    /// <summary>
    /// A new run starts with new managers and the game's plain statics (flags, numbers, strings, the
    /// objects' "action" pointers) as a new process would have them.
    /// </summary>
    static void ForgetLastRun()
    {
        Type[] types = typeof(InitGame).Assembly.GetTypes();
        if (firstStatics == null)
        {
            firstStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in types.Where(t => !t.ContainsGenericParameters))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    object v = f.GetValue(null);
                    if (v == null || v is string || v.GetType().IsValueType) firstStatics[f] = v;
                }
        }
        foreach (var kv in firstStatics) kv.Key.SetValue(null, kv.Value);
        foreach (Type t in types)
        {
            Type b = t.BaseType;
            if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                b.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }

    /// <summary>Runs one line of the player's input (see README).</summary>
    public void Run(string line)
    {
        string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string[] args = parts.Skip(1).ToArray();
        switch (parts[0])
        {
            case "wait": EngineHost.RunSeconds(Num(args[0])); break;
            case "call": Call(args[0]); break;
            case "tap": Tap(args); break;
            case "drag": Drag(args); break;
            case "type": Type(args[0], string.Join(" ", args.Skip(1))); break;
            case "pick": Pick(args[0], int.Parse(args[1])); break;
            case "show": Show(args.Length > 0 ? args[0] : null); break;
            case "back": EngineHost.PressKey(KeyCode.Escape); EngineHost.Step(); break;
            case "pause": EngineHost.SendApplicationPause(true); EngineHost.Step(); break;
            case "resume": EngineHost.SendApplicationPause(false); EngineHost.Step(); break;
            case "quit": Finished = true; break;
            default: EngineHost.Output("unknown command: " + parts[0]); break;
        }
        if (EngineHost.QuitRequested) Finished = true;
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Presses the active button whose OnClick calls that method on a component of that type.</summary>
    void Call(string target)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Button[] buttons = EngineHost.AllObjects().Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Button>()).Where(b => Calls(b, typeName, methodName)).ToArray();
        if (buttons.Length == 0) { EngineHost.Output("call: no active button calls " + target); return; }
        Button button = buttons.LastOrDefault(b => b.IsInteractable());
        if (button == null) { EngineHost.Output("call: the button for " + target + " is off"); return; }
        button.onClick.Invoke();
        EngineHost.Step();
    }

    /// <summary>Whether the button's OnClick list calls that method on a component of that type (or a subtype).</summary>
    static bool Calls(Button button, string typeName, string methodName)
    {
        return Enumerable.Range(0, button.onClick.GetPersistentEventCount()).Any(i =>
            button.onClick.GetPersistentMethodName(i) == methodName && button.onClick.GetPersistentTarget(i) != null
            && TypeAndBases(button.onClick.GetPersistentTarget(i).GetType()).Any(t => t.Name == typeName));
    }

    static IEnumerable<Type> TypeAndBases(Type t)
    {
        for (; t != null; t = t.BaseType) yield return t;
    }

    /// <summary>A point "X Y" on the screen, or the screen point of the named active object.</summary>
    Vector3 Point(string[] args, ref int i)
    {
        if (float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            float y = Num(args[i + 1]);
            i += 2;
            return new Vector3(x, y, 0);
        }
        GameObject go = Named(args[i++]);
        if (go == null) throw new ArgumentException("no active object named " + args[i - 1]);
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>GetComponent that adds nothing to a placeholder.</summary>
    static T Has<T>(GameObject go) where T : Component
    {
        return go.GetComponents<T>().FirstOrDefault();
    }

    /// <summary>The component as Has finds it, when it is enabled: a disabled one shows nothing.</summary>
    static T Shown<T>(GameObject go) where T : Component
    {
        T c = Has<T>(go);
        bool on = c is Behaviour b ? b.enabled : !(c is Renderer r) || r.enabled;
        return c != null && on ? c : null;
    }

    /// <summary>The last active object of that name, or with NAME[k] the k-th (from 0).</summary>
    static GameObject Named(string name)
    {
        int k = -1, open = name.IndexOf('[');
        if (open > 0 && name.EndsWith("]"))
        {
            k = int.Parse(name.Substring(open + 1, name.Length - open - 2));
            name = name.Substring(0, open);
        }
        GameObject[] all = EngineHost.AllObjects().Where(o => o.activeInHierarchy && o.name == name).ToArray();
        return k < 0 ? all.LastOrDefault() : all.ElementAtOrDefault(k);
    }

    /// <summary>The player types TEXT into the named input field.</summary>
    void Type(string name, string text)
    {
        InputField field = Has<InputField>(Named(name));
        field.text = text;
        field.onEndEdit.Invoke(text);
        EngineHost.Step();
    }

    /// <summary>The player picks entry INDEX of the named dropdown.</summary>
    void Pick(string name, int index)
    {
        Has<Dropdown>(Named(name)).value = index;
        EngineHost.Step();
    }

    void Tap(string[] args)
    {
        if (args.Length == 1)
        {
            GameObject go = Named(args[0]);
            Button button = go != null ? Has<Button>(go) : null;
            if (button != null)
            {
                if (button.IsInteractable()) button.onClick.Invoke();
                EngineHost.Step();
                return;
            }
        }
        int i = 0;
        Vector3 p = Point(args, ref i);
        EngineHost.SetMouse(p, true);
        EngineHost.Step();
        EngineHost.SetMouse(p, false);
        EngineHost.Step();
    }

    void Drag(string[] args)
    {
        int i = 0;
        Vector3 a = Point(args, ref i), b = Point(args, ref i);
        EngineHost.SetMouse(a, true);
        EngineHost.Step();
        for (int k = 1; k <= 5; k++)
        {
            EngineHost.SetMouse(Vector3.Lerp(a, b, k / 5f), true);
            EngineHost.Step();
        }
        EngineHost.SetMouse(b, false);
        EngineHost.Step();
    }

    /// <summary>Prints the active objects (under NAME): their names, texts and sprites.</summary>
    public void Show(string under)
    {
        var sb = new StringBuilder("scene " + EngineHost.ActiveSceneName + "\n");
        IEnumerable<GameObject> roots = under == null
            ? EngineHost.AllObjects().Where(o => o.transform.parent == null)
            : EngineHost.AllObjects().Where(o => o.name == under);
        foreach (GameObject root in roots) Print(root, 0, sb);
        EngineHost.Output(sb.ToString().TrimEnd());
    }

    static void Print(GameObject go, int depth, StringBuilder sb)
    {
        if (!go.activeInHierarchy) return;
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        Text text = Shown<Text>(go);
        if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        InputField input = Has<InputField>(go);
        if (input != null) sb.Append(" <").Append(input.text).Append('>');
        TMPro.TMP_Text tmp = Shown<TMPro.TMP_Text>(go);
        if (tmp != null && !string.IsNullOrEmpty(tmp.text)) sb.Append(" \"").Append(tmp.text.Replace("\n", "\\n")).Append('"');
        Image image = Shown<Image>(go);
        if (image != null && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
        SpriteRenderer sr = Shown<SpriteRenderer>(go);
        if (sr != null && sr.sprite != null) sb.Append(" [").Append(sr.sprite.name).Append(']');
        sb.Append('\n');
        for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1, sb);
    }
}
