// Stand-in for Unity's coroutines and yield instructions (engine: not rebuilt): null waits a frame,
// WaitForSeconds scaled time, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, nested enumerators,
// waiting on another Coroutine, CustomYieldInstruction, WaitUntil/WaitWhile.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, EndOfFrame, Fixed }

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeTime;
        int stepFrame;
        internal Phase phase;
        internal bool Done { get; private set; }
        internal IEnumerator Root { get; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(Phase now)
        {
            if (Done || phase != now || (now == Phase.Update && stepFrame == Time.frameCount)) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Time.time >= resumeTime;
                case Coroutine other: return other.Done;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            stepFrame = Time.frameCount;
            while (!Done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(top is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                phase = current is WaitForEndOfFrame ? Phase.EndOfFrame : current is WaitForFixedUpdate ? Phase.Fixed : Phase.Update;
                if (current is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
                return;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress goes straight from 0 to 1 here, unlike Unity, which reports fractional progress
        /// while the operation is loading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after Complete has already run is not called for that finished operation
        /// here, while Unity calls a handler registered after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
