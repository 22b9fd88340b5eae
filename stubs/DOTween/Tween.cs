// Stand-in for DOTween's tweens (DG.Tweening, library not rebuilt; plain working replacement): a tween runs with the
// frame loop after a delay, eases its progress for real, loops (restart, yoyo, incremental) and calls its callbacks;
// a Sequence places tweens, intervals and callbacks on one time line. As in DOTween's safe mode, tweens on destroyed
// targets and tweens whose callbacks throw are killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// Unset (a serialized ease left empty) eases as OutQuad, the default.
    public enum Ease { Unset, Linear, InSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic, InCirc, OutCirc, InOutCirc, InBack, OutBack, OutElastic, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// DOTween's Tween keeps its target, its callbacks and a timeScale as public fields. Here they
    /// are internal, and there is no per-tween time scale, so every tween advances by the plain
    /// frame time.
    /// </summary>
    public abstract class Tween
    {
        internal static readonly List<Tween> Running = new List<Tween>();
        internal object target;
        internal Sequence owner;
        internal float duration, delay, waited, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool relative, speedBased, autoKill = true, playing = true, started, complete, killed;
        internal TweenCallback onStart, onUpdate, onComplete, onStepComplete;

        static Tween()
        {
            // Each tick moves every running tween by Time.deltaTime. Nothing here stores DOTween's
            // SetUpdate choices, such as late, fixed or manual update, or play that ignores
            // Time.timeScale.
            FrameTicker.Tick += () =>
            {
                foreach (var t in Running.ToList())
                {
                    if (t.target is UnityEngine.Object o && o == null) t.Kill();
                    else if (!t.killed)
                        try { t.Tick(Time.deltaTime); }
                        catch (Exception e) { Debug.LogException(e); t.Kill(); }
                }
            };
            FrameTicker.Cleared += () =>
            {
                foreach (var t in Running) t.killed = true;
                Running.Clear();
            };
        }

        internal Tween()
        {
            Running.Add(this);
            FrameTicker.Ensure();
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        void Tick(float deltaTime)
        {
            if (!playing || complete) return;
            if (waited < delay)
            {
                waited += deltaTime;
                if (waited < delay) return;
                deltaTime = waited - delay;
            }
            Goto(elapsed + deltaTime);
        }

        /// Sets the tween to the time t of all its loops (without the delay) and calls what that passes.
        internal void Goto(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
            }
            elapsed = t = Mathf.Clamp(t, 0f, FullDuration);
            var done = t >= FullDuration;
            var loop = done ? Math.Max(loops - 1, 0) : duration > 0f ? (int)(t / duration) : 0;
            Apply(loop, done || duration <= 0f ? 1f : t / duration - loop);
            onUpdate?.Invoke();
            var finished = done ? loops : loop;
            if (finished < completedLoops) completedLoops = finished;
            while (completedLoops < finished)
            {
                completedLoops++;
                onStepComplete?.Invoke();
            }
            if (done == complete) return;
            complete = done;
            if (!done) return;
            onComplete?.Invoke();
            if (autoKill && owner == null) Kill();
        }

        internal virtual void Startup() { }

        /// Shows the progress r (0 to 1) of the given loop.
        internal abstract void Apply(int loop, float r);

        internal float Eased(int loop, float r)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) r = 1f - r;
            return curve != null ? curve.Evaluate(r) : Evaluate(ease, r);
        }

        /// <summary>
        /// Back and elastic use fixed constants. DOTween lets SetEase pass an overshoot or
        /// amplitude and a period, and nothing here keeps those.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(2f - 2f * t, 2f)) + 1f) / 2f;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
                case Ease.OutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                default:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (t < 1f / d1) return n1 * t * t;
                    if (t < 2f / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
                    if (t < 2.5f / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
                    return n1 * (t -= 2.625f / d1) * t + 0.984375f;
            }
        }

        /// <summary>
        /// Stops the tween where it is. DOTween's Kill can first complete the tween and then calls
        /// an OnKill callback; neither exists here.
        /// </summary>
        internal void Kill()
        {
            killed = true;
            playing = false;
            Running.Remove(this);
            if (this is Sequence sequence)
                foreach (var nested in sequence.Nested) nested.Kill();
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void MakeFrom();

        /// A speed-based tween turns its speed into a duration: at its start, or when a Sequence places it.
        internal abstract void ResolveSpeedBasedDuration();
    }

    /// A tween of one value read by a getter and written by a setter; lerp gives the value at a progress.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly Func<T, T, float> distance;
        internal Func<T, T, T> resolveEnd;
        T start, end;
        bool initialized, speedResolved;

        internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add = null, Func<T, T, float> distance = null)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            this.distance = distance;
        }

        internal override void Startup()
        {
            if (initialized) return;
            initialized = true;
            start = getter();
            if (relative && add != null) end = add(start, end);
            if (resolveEnd != null) end = resolveEnd(start, end);
            ResolveSpeed(start);
        }

        internal override void ResolveSpeedBasedDuration() => ResolveSpeed(getter());

        void ResolveSpeed(T from)
        {
            if (!speedBased || speedResolved || distance == null || duration <= 0f) return;
            speedResolved = true;
            duration = distance(from, end) / duration;
        }

        internal override void MakeFrom()
        {
            Startup();
            (start, end) = (end, start);
            setter(start);
        }

        internal override void Apply(int loop, float r)
            => setter(lerp(start, end, Eased(loop, r) + (loopType == LoopType.Incremental ? loop : 0)));
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float lastPlaced, shown = -1f;
        int shownLoop;

        internal Sequence() => ease = Ease.Linear;

        internal IEnumerable<Tween> Nested => items.Where(i => i.tween != null).Select(i => i.tween);

        /// <summary>
        /// DOTween's Prepend and PrependInterval, which push back everything placed before, have no
        /// counterpart here.
        /// </summary>
        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastPlaced, t);
        public Sequence AppendInterval(float interval) => Place(duration, null, null, interval);
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Place(atPosition, null, callback, 0f);

        public Sequence Insert(float atPosition, Tween t)
        {
            Running.Remove(t);
            t.owner = this;
            (t as Tweener)?.ResolveSpeedBasedDuration();
            return Place(atPosition, t, null, t.delay + t.FullDuration);
        }

        Sequence Place(float at, Tween t, TweenCallback callback, float length)
        {
            lastPlaced = at;
            if (t != null || callback != null) items.Add((at + (t?.delay ?? 0f), t, callback));
            duration = Mathf.Max(duration, at + length);
            return this;
        }

        internal override void Apply(int loop, float r)
        {
            if (loop < shownLoop) shownLoop = loop;
            if (loop > shownLoop)
            {
                Show(loopType == LoopType.Yoyo && shownLoop % 2 == 1 ? 0f : duration);
                if (loopType != LoopType.Yoyo)
                {
                    Show(0f);
                    shown = -1f;
                }
                shownLoop = loop;
            }
            Show(Eased(loop, r) * duration);
        }

        /// Moves the nested tweens to the position (backwards in reverse order) and calls the callbacks passed forwards.
        void Show(float position)
        {
            var forward = position >= shown;
            for (var n = 0; n < items.Count; n++)
            {
                var (at, tween, callback) = items[forward ? n : items.Count - 1 - n];
                if (callback != null)
                {
                    if (forward && shown < at && at <= position) callback();
                }
                else if ((position >= at || tween.started) && !(forward && tween.complete && position - at >= tween.FullDuration))
                    tween.Goto(Mathf.Max(position - at, 0f));
            }
            shown = position;
        }
    }
}
