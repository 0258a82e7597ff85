// Stand-in for DOTween (Demigiant, DG.Tweening): the tween types, their clock and the enums.
// Tweens run on the engine's frame loop over simulated time (see TweenManager), set their target's
// value each frame, and honour delay, loops, From, relative values and the callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>A tween or a sequence: its timeline (delay, duration, loops), state and callbacks.</summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;

        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, isRelative, isIndependentUpdate;
        internal bool active = true, isPlaying = true, isComplete, startedUp, startFired;
        internal float position;          // time played, delay included, within FullDuration
        internal int completedLoops;
        internal Sequence parent;

        internal Tween()
        {
            ease = DOTween.defaultEaseType;
            autoKill = DOTween.defaultAutoKill;
        }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

        internal bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        /// <summary>Captures the start values; called once, when the delay has run out.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the target for loop number idx at fraction frac (0..1) of that loop.</summary>
        internal abstract void ApplyAt(int idx, float frac);

        /// <summary>Puts the target back to the start values.</summary>
        internal abstract void RewindValues();

        /// <summary>Moves the tween to the given played time (delay included), firing the callbacks passed.</summary>
        internal void Goto(float total)
        {
            if (!active) return;
            float full = FullDuration;
            if (total > full) total = full;
            if (total < 0f) total = 0f;
            position = total;
            if (total < delay || (total <= 0f && duration > 0f))
            {
                completedLoops = 0;
                isComplete = false;
                return;
            }
            if (!startedUp) { startedUp = true; Startup(); }
            if (!startFired)
            {
                startFired = true;
                Fire(onPlay);
                Fire(onStart);
                if (!active) return;
            }
            float t = total - delay;
            int idx;
            float frac;
            if (duration <= 0f) { idx = loops < 0 ? 0 : loops - 1; frac = 1f; }
            else
            {
                idx = (int)(t / duration);
                frac = (t - idx * duration) / duration;
                if (loops >= 0 && idx >= loops) { idx = loops - 1; frac = 1f; }
            }
            bool done = loops >= 0 && total >= full;
            int newCompleted = done ? loops : idx;
            if (newCompleted < completedLoops) completedLoops = newCompleted;
            ApplyAt(idx, frac);
            if (!active) return;
            Fire(onUpdate);
            while (active && completedLoops < newCompleted) { completedLoops++; Fire(onStepComplete); }
            if (!active) return;
            if (done)
            {
                if (!isComplete)
                {
                    isComplete = true;
                    isPlaying = false;
                    Fire(onComplete);
                    if (active && autoKill && parent == null) Kill(false);
                }
            }
            else isComplete = false;
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb != null) cb();
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && loops >= 0 && !isComplete)
            {
                bool wasAutoKill = autoKill;
                autoKill = false;
                Goto(FullDuration);
                autoKill = wasAutoKill;
                if (!active) return;
            }
            active = false;
            isPlaying = false;
            KillChildren();
            Fire(onKill);
        }

        internal virtual void KillChildren() { }

        internal void Complete(bool withCallbacks)
        {
            if (!active || loops < 0 || isComplete) return;
            if (withCallbacks) { Goto(FullDuration); return; }
            TweenCallback u = onUpdate, s = onStepComplete, c = onComplete;
            onUpdate = onStepComplete = onComplete = null;
            Goto(FullDuration);
            onUpdate = u; onStepComplete = s; onComplete = c;
        }

        internal void Rewind(bool includeDelay)
        {
            if (!active) return;
            if (startedUp) RewindValues();
            position = includeDelay ? 0f : delay;
            completedLoops = 0;
            isComplete = false;
            isPlaying = false;
            Fire(onRewind);
        }

        internal void Restart(bool includeDelay)
        {
            if (!active) return;
            Rewind(includeDelay);
            isPlaying = true;
            if (!includeDelay && delay > 0f) Goto(delay);
        }

        internal void Pause()
        {
            if (!active || !isPlaying) return;
            isPlaying = false;
            Fire(onPause);
        }

        internal void Play()
        {
            if (!active || isPlaying || isComplete) return;
            isPlaying = true;
            if (startFired) Fire(onPlay);
        }
    }

    /// <summary>A tween of one value from a start to an end over its duration.</summary>
    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        internal abstract void SetFrom(bool relative);

        internal override void ApplyAt(int idx, float frac)
        {
            if (TargetGone()) return;
            float f = (loopType == LoopType.Yoyo && (idx & 1) == 1) ? 1f - frac : frac;
            float e = EaseCurve.Evaluate(ease, f);
            if (loopType == LoopType.Incremental) e += idx;
            Evaluate(e);
        }

        internal override void RewindValues()
        {
            if (!TargetGone()) Evaluate(EaseCurve.Evaluate(ease, 0f));
        }

        internal abstract void Evaluate(float t);
    }

    /// <summary>The plain tweener: getter and setter, a start captured at startup and an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        internal Func<T, T, T> adjustEnd;   // called at startup with (start, end), e.g. for the shortest rotation
        internal T startValue, endValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
                              Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0f ? 0f : duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            if (TargetGone()) return;
            startValue = getter();
            if (isRelative && add != null) endValue = add(startValue, endValue);
            if (adjustEnd != null) endValue = adjustEnd(startValue, endValue);
        }

        internal override void SetFrom(bool relative)
        {
            if (TargetGone()) return;
            T current = getter();
            T from = (relative || isRelative) && add != null ? add(current, endValue) : endValue;
            isRelative = false;
            startValue = from;
            endValue = current;
            if (adjustEnd != null) endValue = adjustEnd(startValue, endValue);
            startedUp = true;
            isFrom = true;
            setter(from);
        }

        internal override void Evaluate(float t)
        {
            setter(lerp(startValue, endValue, t));
        }
    }

    /// <summary>Easing curves over 0..1 (any Ease is accepted; the Flash kinds run linear).</summary>
    internal static class EaseCurve
    {
        const float Pi = (float)Math.PI;
        /// <summary>
        /// The Back overshoot and the elastic amplitude and period are fixed here. DOTween lets the
        /// extra arguments of SetEase change them.
        /// </summary>
        const float Back = 1.70158f;

        static float Pow(float a, float b) { return (float)Math.Pow(a, b); }
        static float Sin(float a) { return (float)Math.Sin(a); }
        static float Cos(float a) { return (float)Math.Cos(a); }
        static float Sqrt(float a) { return (float)Math.Sqrt(Math.Max(0f, a)); }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }

        static float PowIn(float t, float p) { return Pow(t, p); }
        static float PowOut(float t, float p) { return 1f - Pow(1f - t, p); }
        static float PowInOut(float t, float p) { return t < 0.5f ? Pow(2f, p - 1f) * Pow(t, p) : 1f - Pow(-2f * t + 2f, p) / 2f; }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InSine: return 1f - Cos(t * Pi / 2f);
                case Ease.OutSine: return Sin(t * Pi / 2f);
                case Ease.InOutSine: return -(Cos(Pi * t) - 1f) / 2f;
                case Ease.InQuad: return PowIn(t, 2);
                case Ease.OutQuad: return PowOut(t, 2);
                case Ease.InOutQuad: return PowInOut(t, 2);
                case Ease.InCubic: return PowIn(t, 3);
                case Ease.OutCubic: return PowOut(t, 3);
                case Ease.InOutCubic: return PowInOut(t, 3);
                case Ease.InQuart: return PowIn(t, 4);
                case Ease.OutQuart: return PowOut(t, 4);
                case Ease.InOutQuart: return PowInOut(t, 4);
                case Ease.InQuint: return PowIn(t, 5);
                case Ease.OutQuint: return PowOut(t, 5);
                case Ease.InOutQuint: return PowInOut(t, 5);
                case Ease.InExpo: return Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo: return t < 0.5f ? Pow(2f, 20f * t - 10f) / 2f : (2f - Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - Sqrt(1f - t * t);
                case Ease.OutCirc: return Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? (1f - Sqrt(1f - 4f * t * t)) / 2f : (Sqrt(1f - Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
                case Ease.OutBack: { float u = t - 1f; return 1f + (Back + 1f) * u * u * u + Back * u * u; }
                case Ease.InOutBack:
                    {
                        float c = Back * 1.525f;
                        return t < 0.5f ? (Pow(2f * t, 2f) * ((c + 1f) * 2f * t - c)) / 2f
                                        : (Pow(2f * t - 2f, 2f) * ((c + 1f) * (t * 2f - 2f) + c) + 2f) / 2f;
                    }
                case Ease.InElastic: return -Pow(2f, 10f * t - 10f) * Sin((10f * t - 10.75f) * (2f * Pi / 3f));
                case Ease.OutElastic: return Pow(2f, -10f * t) * Sin((10f * t - 0.75f) * (2f * Pi / 3f)) + 1f;
                case Ease.InOutElastic:
                    {
                        float c = 2f * Pi / 4.5f;
                        return t < 0.5f ? -(Pow(2f, 20f * t - 10f) * Sin((20f * t - 11.125f) * c)) / 2f
                                        : (Pow(2f, -20f * t + 10f) * Sin((20f * t - 11.125f) * c)) / 2f + 1f;
                    }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return t;
            }
        }
    }
}
