// Stand-in for DOTween (Demigiant, DG.Tweening): the chained settings (TweenSettingsExtensions: SetEase,
// SetDelay, SetLoops, From, OnComplete..., and the Sequence builders Append/Join/Insert...) and the
// controls (TweenExtensions: Kill, Pause, Play, Restart, Rewind, Complete, IsPlaying, WaitForCompletion...).
using System.Collections;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween { if (t != null) t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, t == null ? LoopType.Restart : t.loopType); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.startFired) return t;
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        /// <summary>
        /// The overshoot is ignored in this stub, while DOTween uses it to set how far Back eases
        /// overshoot.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { return SetEase(t, ease); }
        /// <summary>
        /// Amplitude and period are ignored here, while DOTween uses them to shape Elastic eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { return SetEase(t, ease); }
        /// <summary>
        /// This does nothing in this stub, while DOTween marks the tween to be reused after it is
        /// killed instead of being thrown away.
        /// </summary>
        public static T SetRecyclable<T>(this T t) where T : Tween { return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.isIndependentUpdate = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored in this stub, while DOTween moves the tween to the normal,
        /// late, fixed or manual update loop it names.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { return SetUpdate(t, isIndependentUpdate); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.startFired) return t;
            t.delay = delay < 0f ? 0f : delay;
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { return SetRelative(t, true); }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (t == null || t.startedUp || t is Sequence) return t;
            t.isRelative = isRelative;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener { return From(t, false); }
        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (t == null || !t.active || t.startFired || t.isFrom) return t;
            t.SetFrom(isRelative);
            return t;
        }

        // ---- callbacks
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        // ---- sequences
        public static Sequence Append(this Sequence s, Tween t) { if (s != null) s.AppendTween(t); return s; }
        public static Sequence Prepend(this Sequence s, Tween t) { if (s != null) s.PrependTween(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { if (s != null) s.JoinTween(t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (s != null) s.InsertTween(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { if (s != null) s.AppendInterval(interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { if (s != null) s.PrependInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (s != null) s.InsertCallback(s.duration, callback); return s; }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) { if (s != null) s.InsertCallback(0f, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { if (s != null) s.InsertCallback(atPosition, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.parent == null) t.Kill(complete); }
        public static void Complete(this Tween t) { if (t != null && t.parent == null) t.Complete(true); }
        public static void Complete(this Tween t, bool withCallbacks) { if (t != null && t.parent == null) t.Complete(withCallbacks); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.Pause(); return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.Play(); return t; }
        /// <summary>
        /// This is the same as Play here, while DOTween's PlayForward also turns a tween that is
        /// playing backwards to play forwards.
        /// </summary>
        public static void PlayForward(this Tween t) { if (t != null && t.parent == null) t.Play(); }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || t.parent != null) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.Restart(includeDelay);
        }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (t != null && t.parent == null) t.Rewind(includeDelay); }
        public static void TogglePause(this Tween t)
        {
            if (t == null || t.parent != null) return;
            if (t.isPlaying) t.Pause(); else t.Play();
        }
        /// <summary>Moves to a time (delay excluded) and plays on from there if andPlay.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.Goto(t.delay + to);
            if (t.active) t.isPlaying = andPlay && !t.isComplete;
        }
        public static void ForceInit(this Tween t)
        {
            if (t != null && t.active && !t.startedUp) { t.startedUp = true; t.Startup(); }
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }
        public static bool IsInitialized(this Tween t) { return t != null && t.active && t.startedUp; }
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (!includeLoops) return t.duration;
            return t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
        }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            float e = t.position - t.delay;
            if (e < 0f) e = 0f;
            if (!includeLoops && t.duration > 0f) e -= t.completedLoops * t.duration;
            return e < 0f ? 0f : e;
        }
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            float d = Duration(t, includeLoops);
            return d > 0f && !float.IsInfinity(d) ? Elapsed(t, includeLoops) / d : 0f;
        }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.completedLoops; }
        public static int Loops(this Tween t) { return t == null ? 0 : t.loops; }
        public static float Delay(this Tween t) { return t == null ? 0f : t.delay; }

        /// <summary>For `yield return tween.WaitForCompletion();` in a coroutine: waits until it completes or is killed.</summary>
        public static IEnumerator WaitForCompletion(this Tween t)
        {
            while (t != null && t.active && !t.isComplete) yield return null;
        }

        public static IEnumerator WaitForKill(this Tween t)
        {
            while (t != null && t.active) yield return null;
        }
    }
}
