// Stand-in for DOTween (Demigiant, DG.Tweening): Sequence, a timeline of tweens, intervals and callbacks.
// A tween put into a sequence leaves the frame loop and is driven by the sequence's clock; it captures
// its start values when the sequence reaches it.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public Tween tween;
            public TweenCallback callback;
            public float at;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsert;
        int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
            duration = 0f;
        }

        static float Length(Tween t)
        {
            return t.loops < 0 ? t.delay + t.duration : t.FullDuration;
        }

        bool Adopt(Tween t)
        {
            if (t == null || t == this || !t.active || t.parent != null) return false;
            t.parent = this;
            if (t.loops < 0) t.loops = 1;   // an endless tween can't be nested: it plays once
            return true;
        }

        internal void InsertTween(float at, Tween t)
        {
            if (!Adopt(t)) return;
            items.Add(new Item { tween = t, at = at });
            lastInsert = at;
            if (at + Length(t) > duration) duration = at + Length(t);
        }

        internal void AppendTween(Tween t) { InsertTween(duration, t); }

        internal void JoinTween(Tween t) { InsertTween(lastInsert, t); }

        internal void PrependTween(Tween t)
        {
            if (t == null || t.parent != null || !t.active) return;
            Shift(Length(t));
            InsertTween(0f, t);
        }

        internal void AppendInterval(float interval) { duration += interval; }

        internal void PrependInterval(float interval) { Shift(interval); }

        internal void InsertCallback(float at, TweenCallback cb)
        {
            items.Add(new Item { callback = cb, at = at });
            if (at > duration) duration = at;
        }

        void Shift(float by)
        {
            foreach (Item i in items) i.at += by;
            duration += by;
            lastInsert += by;
        }

        internal override void ApplyAt(int idx, float frac)
        {
            if (idx != lastLoop)
            {
                if (idx > lastLoop && loopType != LoopType.Yoyo)
                {
                    RunTo(duration);                 // finish the loop left behind
                    RestartChildren();
                }
                lastLoop = idx;
            }
            bool back = loopType == LoopType.Yoyo && (idx & 1) == 1;
            // The sequence's own ease is never applied: local time maps linearly onto the
            // timeline. In DOTween, SetEase on a Sequence eases its whole timeline.
            RunTo(back ? (1f - frac) * duration : frac * duration);
        }

        void RunTo(float local)
        {
            for (int n = 0; n < items.Count && active; n++)
            {
                Item i = items[n];
                if (i.callback != null)
                {
                    if (!i.fired && local >= i.at) { i.fired = true; i.callback(); }
                    continue;
                }
                float childTime = local - i.at;
                if (childTime >= 0f || i.tween.position > 0f)
                    i.tween.Goto(childTime < 0f ? 0f : childTime);
            }
        }

        void RestartChildren()
        {
            for (int n = items.Count - 1; n >= 0; n--)
            {
                Item i = items[n];
                i.fired = false;
                if (i.tween == null) continue;
                if (i.tween.startedUp) i.tween.RewindValues();
                i.tween.position = 0f;
                i.tween.completedLoops = 0;
                i.tween.isComplete = false;
            }
        }

        internal override void RewindValues()
        {
            RestartChildren();
            lastLoop = 0;
        }

        internal override void KillChildren()
        {
            foreach (Item i in items)
                if (i.tween != null) { i.tween.active = false; i.tween.isPlaying = false; }
        }
    }
}
