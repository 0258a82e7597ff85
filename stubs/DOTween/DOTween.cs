// Stand-in for DOTween (Demigiant, DG.Tweening): the DOTween static class (To, Sequence, Kill, Pause...)
// and the tween manager. The manager is driven by the engine's frame loop: on first use it hooks
// UnityEngine.EngineHost.FrameUpdate (raised each frame after the MonoBehaviours' Update) and advances
// every playing tween by Time.deltaTime (Time.unscaledDeltaTime for SetUpdate(true)); EngineHost.Resetting
// (a wiped world) drops all tweens.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        sealed class Init_ : IDOTweenInit
        {
            /// <summary>
            /// Both capacities are ignored in this stub, whereas DOTween uses them to size its
            /// tween pools.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        /// <summary>
        /// The three arguments are ignored here, whereas DOTween applies them to its recycling,
        /// safe-mode and logging settings.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            TweenManager.EnsureRunner();
            return new Init_();
        }

        /// <summary>
        /// Does nothing in this stub, whereas DOTween resizes its tween pools.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        // ---- generic tweens
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(getter, setter, endValue, duration, Lerp.Float, Lerp.AddFloat));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<int>(getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Lerp.V2, Lerp.AddV2));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp.V3, Lerp.AddV3));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Color>(getter, setter, endValue, duration, Lerp.Col, Lerp.AddCol));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(() => getter().a,
                a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, Lerp.Float, Lerp.AddFloat));
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        // ---- control by target or id (top-level tweens only, as in DOTween)
        public static int Kill(object targetOrId, bool complete = false) { return TweenManager.Each(targetOrId, t => t.Kill(complete)); }
        public static int KillAll(bool complete = false) { return TweenManager.Each(null, t => t.Kill(complete)); }
        public static int Pause(object targetOrId) { return TweenManager.Each(targetOrId, t => t.Pause()); }
        public static int PauseAll() { return TweenManager.Each(null, t => t.Pause()); }
        public static int Play(object targetOrId) { return TweenManager.Each(targetOrId, t => t.Play()); }
        public static int PlayAll() { return TweenManager.Each(null, t => t.Play()); }
        public static int Restart(object targetOrId, bool includeDelay = true) { return TweenManager.Each(targetOrId, t => t.Restart(includeDelay)); }
        public static int RestartAll(bool includeDelay = true) { return TweenManager.Each(null, t => t.Restart(includeDelay)); }
        public static int Rewind(object targetOrId, bool includeDelay = true) { return TweenManager.Each(targetOrId, t => t.Rewind(includeDelay)); }
        public static int RewindAll(bool includeDelay = true) { return TweenManager.Each(null, t => t.Rewind(includeDelay)); }
        public static int Complete(object targetOrId, bool withCallbacks = false) { return TweenManager.Each(targetOrId, t => t.Complete(withCallbacks)); }
        public static int CompleteAll(bool withCallbacks = false) { return TweenManager.Each(null, t => t.Complete(withCallbacks)); }
        public static int TogglePause(object targetOrId) { return TweenManager.Each(targetOrId, t => { if (t.isPlaying) t.Pause(); else t.Play(); }); }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in TweenManager.Snapshot())
                if (t.active && TweenManager.Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying)) return true;
            return false;
        }

        public static int TotalPlayingTweens()
        {
            int n = 0;
            foreach (Tween t in TweenManager.Snapshot()) if (t.active && t.isPlaying) n++;
            return n;
        }

        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        {
            List<Tween> list = new List<Tween>();
            foreach (Tween t in TweenManager.Snapshot())
                if (t.active && TweenManager.Matches(t, target) && (!playingOnly || t.isPlaying)) list.Add(t);
            return list.Count > 0 ? list : null;
        }

        /// <summary>Kills every tween without callbacks and forgets them.</summary>
        public static void Clear(bool destroy = false) { TweenManager.Clear(); }
    }

    /// <summary>Shortcut for delayed calls.</summary>
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.onComplete = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            Tweener t = DOTween.To(() => v, x => { v = x; if (onVirtualUpdate != null) onVirtualUpdate(x); }, to, duration);
            return t;
        }
    }

    internal static class Lerp
    {
        internal static float Float(float a, float b, float t) { return a + (b - a) * t; }
        internal static float AddFloat(float a, float b) { return a + b; }
        internal static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        internal static Vector2 AddV2(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        internal static Vector3 AddV3(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        internal static Color Col(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
        internal static Color AddCol(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
    }

    /// <summary>Keeps the live top-level tweens and advances them once a frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void EnsureRunner()
        {
            if (hooked) return;
            hooked = true;
            EngineHost.FrameUpdate += () => Update(Time.deltaTime, Time.unscaledDeltaTime);
            EngineHost.Resetting += Clear;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureRunner();
            tweens.Add(t);
            return t;
        }

        internal static List<Tween> Snapshot()
        {
            List<Tween> list = new List<Tween>();
            foreach (Tween t in tweens) if (t.active && t.parent == null) list.Add(t);
            return list;
        }

        internal static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null) return true;
            return ReferenceEquals(t.target, targetOrId) || Equals(t.target, targetOrId) || Equals(t.id, targetOrId);
        }

        internal static int Each(object targetOrId, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in Snapshot())
                if (t.active && Matches(t, targetOrId)) { action(t); n++; }
            return n;
        }

        internal static void Clear()
        {
            foreach (Tween t in tweens) { t.active = false; t.isPlaying = false; }
            tweens.Clear();
        }

        /// <summary>One frame: advances each playing tween by the frame's time.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            int count = tweens.Count;   // tweens made during this pass start next frame
            for (int n = 0; n < count && n < tweens.Count; n++)
            {
                Tween t = tweens[n];
                if (!t.active || t.parent != null) continue;
                try
                {
                    if (t.TargetGone()) { t.Kill(false); continue; }
                    if (!t.isPlaying) continue;
                    float dt = (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * t.timeScale * DOTween.timeScale;
                    t.Goto(t.position + dt);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode does: a failing tween is reported and dropped, the others go on.
                    Debug.LogException(e);
                    t.active = false;
                    t.isPlaying = false;
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}
