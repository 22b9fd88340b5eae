// Stand-in for DOTween's entry points and extension methods (DG.Tweening, library not rebuilt; plain working
// replacement): DOTween, DOVirtual, the tween settings and controls, and the DO shortcuts on engine objects.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => ShortcutExtensions.Float(null, getter, setter, endValue, duration);

        /// Kills the running tweens of the target (completing them first if asked) and gives their number.
        public static int Kill(object targetOrId, bool complete = false)
        {
            // Matches the target only; DOTween also kills tweens whose id, set by SetId, equals
            // targetOrId.
            var found = Tween.Running.Where(t => Equals(t.target, targetOrId)).ToList();
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            var value = from;
            return DOTween.To(() => value, x => onVirtualUpdate(value = x), to, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// The object DOTween.Kill and DOKill find the tween by.
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        /// Tweens are not pooled here, so there is nothing to recycle.
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween => t;
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// Starts from the given end value (set at once) and goes to the value the target has now.
        public static T From<T>(this T t) where T : Tweener { t.MakeFrom(); return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) => t != null && !t.killed;
        public static bool IsPlaying(this Tween t) => t.IsActive() && t.playing && !t.complete;
        public static bool IsComplete(this Tween t) => t != null && t.complete;
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.duration;

        public static void Play(this Tween t) { if (t.IsActive()) t.playing = true; }
        public static void Pause(this Tween t) { if (t != null) t.playing = false; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.IsActive()) return;
            if (complete) t.Complete();
            t.Kill();
        }

        /// Goes to the end (no effect with infinite loops), calling the callbacks on the way.
        public static void Complete(this Tween t)
        {
            if (t.IsActive() && t.loops >= 0) t.Goto(t.FullDuration);
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!t.IsActive()) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.waited = includeDelay ? 0f : t.delay;
            t.playing = true;
            if (t.started) t.Goto(0f);
        }

        /// Back to the start values, paused.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!t.IsActive()) return;
            t.waited = includeDelay ? 0f : t.delay;
            t.playing = false;
            if (t.started) t.Goto(0f);
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitWhile(() => t.IsActive() && !t.complete);
    }

    public static class ShortcutExtensions
    {
        internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
            => new TweenerCore<float>(target, getter, setter, end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b, (a, b) => Mathf.Abs(b - a));

        static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
            => new TweenerCore<Vector3>(target, getter, setter, end, duration, Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => (b - a).magnitude);

        static Tweener Color(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
            => new TweenerCore<Color>(target, getter, setter, end, duration,
                (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));

        /// <summary>
        /// snapping is ignored in this stub, unlike DOTween, which rounds the values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Float(target, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Float(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
            => Float(target, () => target.localScale.z, z => target.localScale = new Vector3(target.localScale.x, target.localScale.y, z), endValue, duration);

        /// Euler angles; Fast takes the shortest way round on each axis, FastBeyond360 turns the full difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
            if (mode == RotateMode.Fast)
                tween.resolveEnd = (a, b) => a + new Vector3(Shortest(b.x - a.x), Shortest(b.y - a.y), Shortest(b.z - a.z));
            return tween;
        }

        static float Shortest(float degrees) => degrees - 360f * (float)System.Math.Round(degrees / 360f);

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
            => new TweenerCore<Quaternion>(target, () => target.rotation, q => target.rotation = q, Quaternion.identity, duration, Quaternion.SlerpUnclamped)
                { resolveEnd = (a, b) => Quaternion.LookRotation(towards - target.position) };

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);

        /// Swings around the start value vibrato times, fading out; elasticity scales the swings past the start.
        static Tweener Punch(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
            => new TweenerCore<Vector3>(target, getter, setter, punch, duration, (start, p, k) =>
            {
                var wave = Mathf.Sin(Mathf.Clamp01(k) * Mathf.PI * vibrato);
                return start + p * ((wave < 0f ? wave * elasticity : wave) * (1f - Mathf.Clamp01(k)));
            }).SetEase(Ease.Linear);

        /// Moves between vibrato random offsets within strength (in degrees), back to the start at the end.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            // randomness is ignored here, unlike DOTween, where it sets how far each shake's
            // direction may turn.
            var points = Enumerable.Range(0, vibrato + 2).Select(i => i == 0 || i == vibrato + 1 ? Vector3.zero
                : Vector3.Scale(strength, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)))).ToArray();
            return new TweenerCore<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v, strength, duration, (start, s, k) =>
            {
                var at = Mathf.Clamp01(k) * (vibrato + 1);
                var i = Mathf.Min((int)at, vibrato);
                return start + Vector3.Lerp(points[i], points[i + 1], at - i) * (fadeOut ? 1f - Mathf.Clamp01(k) : 1f);
            }).SetEase(Ease.Linear);
        }

        /// <summary>
        /// pathMode is ignored in this stub; in DOTween it only affects orientation with SetLookAt.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
            => Path(target, () => target.position, v => target.position = v, path, duration, pathType);
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
            => Path(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType);

        /// From the start through the way points at an even speed; Catmull-Rom segments are sampled into short lines.
        static Tweener Path(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] path, float duration, PathType pathType)
        {
            Vector3[] line = null;
            Vector3[] Line(Vector3 start)
            {
                if (line != null) return line;
                var p = new[] { start }.Concat(path).ToArray();
                if (pathType == PathType.Linear) return line = p;
                Vector3 At(int i) => p[Mathf.Clamp(i, 0, p.Length - 1)];
                return line = Enumerable.Range(0, (p.Length - 1) * 10 + 1).Select(n =>
                {
                    int i = Mathf.Min(n / 10, p.Length - 2);
                    float s = n / 10f - i;
                    Vector3 a = At(i - 1), b = At(i), c = At(i + 1), d = At(i + 2);
                    return 0.5f * (2f * b + (c - a) * s + (2f * a - 5f * b + 4f * c - d) * (s * s) + (3f * b - a - 3f * c + d) * (s * s * s));
                }).ToArray();
            }
            float Length(Vector3 start) => Line(start).Zip(Line(start).Skip(1), (a, b) => (b - a).magnitude).Sum();
            return new TweenerCore<Vector3>(target, getter, setter, Vector3.zero, duration, (start, end, k) =>
            {
                var points = Line(start);
                var left = Mathf.Clamp01(k) * Length(start);
                for (var i = 1; i < points.Length; i++)
                {
                    var step = (points[i] - points[i - 1]).magnitude;
                    if (left <= step && step > 0f) return Vector3.Lerp(points[i - 1], points[i], left / step);
                    left -= step;
                }
                return points[points.Length - 1];
            }, null, (start, end) => Length(start));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => Color(target, () => target.color, c => target.color = c, endValue, duration);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
            => Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        public static Tweener DOColor(this Camera target, Color endValue, float duration)
            => Color(target, () => target.backgroundColor, c => target.backgroundColor = c, endValue, duration);
        public static Tweener DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration)
            => Float(target, () => target.GetFloat(floatName, out var value) ? value : 0f, v => target.SetFloat(floatName, v), endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
