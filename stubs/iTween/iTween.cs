// Stand-in for iTween (Bob Berkebile / Pixelplacement, global class iTween): MoveTo and ScaleTo with a
// Hashtable of arguments ("time" or "speed", "delay", "position"/"scale" or "x"/"y"/"z", "islocal",
// "easetype" accepted, "ignoretimescale", "onstart"/"onupdate"/"oncomplete" with their "...target" and
// "...params"), Hash, Stop and Count. As iTween does, each call adds an iTween component to the moved
// object; its Update moves the object over simulated time (linear) and, at the end, sends "oncomplete"
// by SendMessage to "oncompletetarget" (default: the moved object) and removes itself. Keys are read
// without regard to case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
        easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
        easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    /// <summary>
    /// No "looptype" is ever read, so each tween here runs once, whereas iTween repeats with loop
    /// or pingPong.
    /// </summary>
    public enum LoopType { none, loop, pingPong }

    public string type;
    [NonSerialized] Hashtable args;
    [NonSerialized] bool running;
    [NonSerialized] float delayLeft, time, elapsed;
    [NonSerialized] Vector3 from, to;
    [NonSerialized] bool isLocal;

    // ---- public API
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

    /// <summary>Stops (and removes) every iTween on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        Stop(target);
        if (!includechildren || target == null) return;
        foreach (Transform child in target.transform) Stop(child.gameObject, true);
    }

    public static int Count(GameObject target)
    {
        int n = 0;
        if (target != null) foreach (iTween t in target.GetComponents<iTween>()) if (t.args != null) n++;
        return n;
    }

    // ---- running
    static void Launch(GameObject target, Hashtable args, string type)
    {
        if (target == null || args == null) return;
        Hashtable clean = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) clean[e.Key.ToString()] = e.Value;
        // A new tween of the same kind replaces the one running on the object.
        foreach (iTween old in target.GetComponents<iTween>()) if (old.type == type) old.Dispose();
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.args = clean;
        t.delayLeft = Number(clean, "delay", 0f);
    }

    void Dispose()
    {
        args = null;
        Destroy(this);
    }

    static float Number(Hashtable h, string key, float def)
    {
        object v = h[key];
        if (v == null) return def;
        try { return Convert.ToSingle(v); } catch { return def; }
    }

    static Vector3 Target(Hashtable h, string key, Vector3 current, bool relative)
    {
        object v = h[key];
        if (v is Vector3) return (Vector3)v;
        if (v is Vector2) return (Vector2)v;
        if (v is Transform)
        {
            Transform tr = (Transform)v;
            return key == "scale" ? tr.localScale : (relative ? tr.localPosition : tr.position);
        }
        Vector3 r = current;
        if (h.ContainsKey("x")) r.x = Number(h, "x", r.x);
        if (h.ContainsKey("y")) r.y = Number(h, "y", r.y);
        if (h.ContainsKey("z")) r.z = Number(h, "z", r.z);
        return r;
    }

    Vector3 Current
    {
        get
        {
            if (type == "scale") return transform.localScale;
            return isLocal ? transform.localPosition : transform.position;
        }
        set
        {
            if (type == "scale") transform.localScale = value;
            else if (isLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Begin()
    {
        running = true;
        isLocal = args["islocal"] is bool && (bool)args["islocal"];
        from = Current;
        to = Target(args, type == "scale" ? "scale" : "position", from, isLocal);
        if (args.ContainsKey("speed"))
        {
            float speed = Number(args, "speed", 0f);
            time = speed > 0f ? Vector3.Distance(from, to) / speed : 0f;
        }
        else time = Number(args, "time", 1f);
        Callback("onstart");
    }

    void Update()
    {
        if (args == null) return;
        float dt = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!running)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
            }
            Begin();
            if (args == null) return;
        }
        elapsed += dt;
        float k = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        // The linear fraction goes straight into the lerp, so "easetype" never shapes the motion,
        // whereas iTween eases by it and defaults to easeOutExpo.
        Current = Vector3.LerpUnclamped(from, to, k);
        Callback("onupdate");
        if (k >= 1f && args != null)
        {
            Hashtable done = args;
            Dispose();
            args = done;
            Callback("oncomplete");
            args = null;
        }
    }

    void Callback(string name)
    {
        if (args == null) return;
        object cb = args[name];
        if (cb == null) return;
        object param = args[name + "params"];
        // Delegates are called directly here, while iTween treats these values as method names for
        // SendMessage.
        if (cb is Action<object>) { ((Action<object>)cb)(param); return; }
        if (cb is Action) { ((Action)cb)(); return; }
        GameObject receiver = args[name + "target"] as GameObject;
        if (receiver == null) receiver = gameObject;
        if (receiver == null) return;
        if (param == null) receiver.SendMessage(cb.ToString(), SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(cb.ToString(), param, SendMessageOptions.DontRequireReceiver);
    }
}
