// Stand-in for DOTween (Demigiant, DG.Tweening): the shortcut extension methods that make tweens on
// Unity objects (Transform moves, scales, rotations, punches, shakes and paths; fades and colours on
// Image/Text/Graphic/SpriteRenderer/CanvasGroup; RectTransform anchors; Text.DOText, Image.DOFillAmount)
// and the per-target controls (DOKill, DOPause, DOPlay, DOComplete...). The tween's target is the
// component it was made on, as in DOTween, so DOTween.Kill/Pause(component) find it.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- helpers
        static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
                               Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            ValueTweener<T> t = new ValueTweener<T>(getter, setter, end, duration, lerp, add);
            t.target = target;
            // No target: the component of a destroyed object. The tween ends quietly, as on a destroyed target.
            if (target == null) t.Kill(false);
            return TweenManager.Add(t);
        }

        static Tweener V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration)
        {
            return Make(target, g, s, end, duration, Lerp.V3, Lerp.AddV3);
        }

        static Tweener F(object target, DOGetter<float> g, DOSetter<float> s, float end, float duration)
        {
            return Make(target, g, s, end, duration, Lerp.Float, Lerp.AddFloat);
        }

        static Tweener C(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float duration)
        {
            return Make(target, g, s, end, duration, Lerp.Col, Lerp.AddCol);
        }

        static Vector3 WithAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : (axis == 1 ? v.y : v.z); }

        // ---- Transform: move
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // Every shortcut here ignores snapping, so values move smoothly. DOTween rounds them
            // to whole numbers when snapping is true.
            return V3(target, () => target.position, v => target.position = v, endValue, duration);
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return MoveAxis(target, 0, false, endValue, duration); }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return MoveAxis(target, 1, false, endValue, duration); }
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { return MoveAxis(target, 2, false, endValue, duration); }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return MoveAxis(target, 0, true, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return MoveAxis(target, 1, true, endValue, duration); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { return MoveAxis(target, 2, true, endValue, duration); }

        static Tweener MoveAxis(Transform target, int axis, bool local, float endValue, float duration)
        {
            if (local)
                return F(target, () => Axis(target.localPosition, axis), v => target.localPosition = WithAxis(target.localPosition, axis, v), endValue, duration);
            return F(target, () => Axis(target.position, axis), v => target.position = WithAxis(target.position, axis, v), endValue, duration);
        }

        // ---- Transform: scale
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleX(this Transform target, float endValue, float duration) { return ScaleAxis(target, 0, endValue, duration); }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) { return ScaleAxis(target, 1, endValue, duration); }
        public static Tweener DOScaleZ(this Transform target, float endValue, float duration) { return ScaleAxis(target, 2, endValue, duration); }

        static Tweener ScaleAxis(Transform target, int axis, float endValue, float duration)
        {
            return F(target, () => Axis(target.localScale, axis), v => target.localScale = WithAxis(target.localScale, axis, v), endValue, duration);
        }

        // ---- Transform: rotate (Euler angles; Fast takes the shortest way on each axis)
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            DOGetter<Vector3> g = local ? (DOGetter<Vector3>)(() => target.localEulerAngles) : () => target.eulerAngles;
            DOSetter<Vector3> s = local ? (DOSetter<Vector3>)(v => target.localEulerAngles = v) : v => target.eulerAngles = v;
            ValueTweener<Vector3> t = (ValueTweener<Vector3>)V3(target, g, s, endValue, duration);
            // WorldAxisAdd and LocalAxisAdd only add the given Euler angles to the current
            // eulerAngles or localEulerAngles here. In DOTween these modes add the rotation around
            // the world or local axes.
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) t.isRelative = true;
            else if (mode == RotateMode.Fast)
                t.adjustEnd = (a, b) => new Vector3(a.x + Shortest(b.x - a.x), a.y + Shortest(b.y - a.y), a.z + Shortest(b.z - a.z));
            return t;
        }

        static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        // ---- Transform: punch and shake (they end where they started)
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato);
        }
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato);
        }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato);
        }

        /// <summary>
        /// Elasticity is ignored here. The offset is a sine of vibrato half-cycles that shrinks
        /// linearly to zero. In DOTween, elasticity sets how far the punch swings back past the
        /// start.
        /// </summary>
        static Tweener Punch(Transform target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 punch, float duration, int vibrato)
        {
            float n = vibrato < 1 ? 1 : vibrato;
            Tweener t = Make(target, g, s, punch, duration, (a, p, k) =>
            {
                if (k <= 0f || k >= 1f) return a;
                float w = (float)Math.Sin(Math.PI * n * k) * (1f - k);
                return new Vector3(a.x + p.x * w, a.y + p.y * w, a.z + p.z * w);
            }, null);
            t.ease = Ease.Linear;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, fadeOut);
        }
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localScale, v => target.localScale = v, duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
        }
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, new Vector3(strength, strength, strength), vibrato, fadeOut);
        }

        /// <summary>
        /// Randomness is ignored, so the shake is the same on every run: x follows a sine, y
        /// follows a cosine and z never moves. DOTween picks random shake directions, governed by
        /// randomness.
        /// </summary>
        static Tweener Shake(Transform target, DOGetter<Vector3> g, DOSetter<Vector3> s, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            float n = vibrato < 1 ? 1 : vibrato;
            Tweener t = Make(target, g, s, strength, duration, (a, p, k) =>
            {
                if (k <= 0f || k >= 1f) return a;
                float f = fadeOut ? 1f - k : 1f;
                double ph = 2 * Math.PI * n * k;
                return new Vector3(a.x + p.x * f * (float)Math.Sin(ph), a.y + p.y * f * (float)Math.Cos(ph * 1.3), a.z);
            }, null);
            t.ease = Ease.Linear;
            return t;
        }

        // ---- Transform: paths (through the waypoints from the current position)
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Path(target, false, path, duration, pathType);
        }
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Path(target, true, path, duration, pathType);
        }

        /// <summary>
        /// PathMode, resolution and gizmoColor are ignored. Only CatmullRom is curved, so a
        /// CubicBezier path runs as straight segments here, unlike in DOTween.
        /// </summary>
        static Tweener Path(Transform target, bool local, Vector3[] path, float duration, PathType pathType)
        {
            Vector3[] wps = path == null ? new Vector3[0] : (Vector3[])path.Clone();
            DOGetter<Vector3> g = local ? (DOGetter<Vector3>)(() => target.localPosition) : () => target.position;
            DOSetter<Vector3> s = local ? (DOSetter<Vector3>)(v => target.localPosition = v) : v => target.position = v;
            Vector3 end = wps.Length > 0 ? wps[wps.Length - 1] : Vector3.zero;
            if (wps.Length == 0) return Make(target, g, s, end, duration, (a, b, k) => a, null);
            return Make(target, g, s, end, duration, (a, b, k) => PathPoint(a, wps, pathType == PathType.CatmullRom, k), null);
        }

        static Vector3 PathPoint(Vector3 start, Vector3[] wps, bool curved, float k)
        {
            int n = wps.Length + 1;
            Vector3[] p = new Vector3[n];
            p[0] = start;
            for (int i = 1; i < n; i++) p[i] = wps[i - 1];
            if (k <= 0f) return p[0];
            if (k >= 1f) return p[n - 1];
            float total = 0f;
            float[] len = new float[n - 1];
            for (int i = 0; i < n - 1; i++) { len[i] = Vector3.Distance(p[i], p[i + 1]); total += len[i]; }
            if (total <= 0f) return p[n - 1];
            float d = k * total;
            for (int i = 0; i < n - 1; i++)
            {
                if (d > len[i] && i < n - 2) { d -= len[i]; continue; }
                float u = len[i] > 0f ? Mathf.Clamp01(d / len[i]) : 1f;
                if (!curved) return Lerp.V3(p[i], p[i + 1], u);
                Vector3 p0 = i > 0 ? p[i - 1] : p[i], p1 = p[i], p2 = p[i + 1], p3 = i + 2 < n ? p[i + 2] : p[i + 1];
                float u2 = u * u, u3 = u2 * u;
                return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
            }
            return p[n - 1];
        }

        // ---- RectTransform
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp.V2, Lerp.AddV2);
        }
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration);
        }
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration);
        }
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, Lerp.V2, Lerp.AddV2);
        }

        // ---- colours and fades
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return F(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return C(target, () => target.color, c => target.color = c, endValue, duration);
        }
        public static Tweener DOFade(this Image target, float endValue, float duration) { return DOFade((Graphic)target, endValue, duration); }
        public static Tweener DOColor(this Image target, Color endValue, float duration) { return DOColor((Graphic)target, endValue, duration); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return DOFade((Graphic)target, endValue, duration); }
        public static Tweener DOColor(this Text target, Color endValue, float duration) { return DOColor((Graphic)target, endValue, duration); }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return F(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return C(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return F(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f; else if (endValue < 0f) endValue = 0f;
            return F(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        /// <summary>Writes the new text over the old one, character by character.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // RichTextEnabled, scrambleMode and scrambleChars are ignored. Rich-text tags are
            // revealed as ordinary characters, and no scrambled characters are shown, unlike in
            // DOTween.
            Tweener t = Make(target, () => target.text ?? "", v => target.text = v, endValue ?? "", duration, (a, b, k) =>
            {
                if (k >= 1f) return b;
                int n = (int)Math.Round(b.Length * Mathf.Clamp01(k));
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            }, null);
            t.ease = Ease.Linear;
            return t;
        }

        // ---- per-target controls (on the tweens whose target or id is this object)
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
        public static int DORestart(this Component target, bool includeDelay = true) { return DOTween.Restart(target, includeDelay); }
        public static int DORewind(this Component target, bool includeDelay = true) { return DOTween.Rewind(target, includeDelay); }
        public static int DOTogglePause(this Component target) { return DOTween.TogglePause(target); }
    }
}
