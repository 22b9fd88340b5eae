using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Routines {

  /// <summary>
  /// A coroutine run by the RoutineKernel instead of a MonoBehaviour. It runs to its first yield at once, like
  /// StartCoroutine, and can be yielded from routines and coroutines to wait for its end. Yields: null or any other
  /// object waits a frame, an IEnumerator runs nested, a CustomYieldInstruction (a Routine too) waits while keepWaiting,
  /// and Unity's YieldInstructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation...) are waited on by the engine.
  /// A routine with an owner ends when the owner is destroyed or disabled.
  /// </summary>
  public class Routine : CustomYieldInstruction, IRoutineYield {
    private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    private readonly MonoBehaviour owner;
    private readonly bool hasOwner;
    private bool waitingOnEngine;
    private int lastStepFrame = -1;

    private Routine(IEnumerator enumerator, MonoBehaviour owner) {
      stack.Push(enumerator);
      this.owner = owner;
      hasOwner = !ReferenceEquals(owner, null);
    }

    public bool Running { get { return !Ended; } }
    public bool Stopped { get; private set; }
    public bool Ended { get; private set; }
    public override bool keepWaiting { get { return !Ended; } }

    public static Routine Start(IEnumerator enumerator, MonoBehaviour owner = null) {
      if (enumerator == null)
        throw new ArgumentNullException("enumerator");
      var routine = new Routine(enumerator, owner);
      routine.Step();
      if (!routine.Ended)
        RoutineKernel.Instance.Add(routine);
      return routine;
    }

    public static Routine WaitForSeconds(float seconds, Action callback) {
      return Start(WaitForSecondsEnumerator(seconds, callback));
    }

    public static Routine WaitForNumberOfFrames(int frames, Action callback) {
      return Start(WaitForNumberOfFramesEnumerator(frames, callback));
    }

    public void Stop() {
      if (Ended)
        return;
      Stopped = true;
      End();
    }

    /// <summary>
    /// Called by the kernel each frame; a routine steps at most once a frame and not while the engine waits for it.
    /// </summary>
    internal void Update() {
      if (Ended)
        return;
      if (OwnerLost)
        Stop();
      else if (!waitingOnEngine && lastStepFrame != UnityEngine.Time.frameCount)
        Step();
    }

    private bool OwnerLost {
      get { return hasOwner && (owner == null || !owner.isActiveAndEnabled); }
    }

    private void Step() {
      waitingOnEngine = false;
      lastStepFrame = UnityEngine.Time.frameCount;
      if (OwnerLost) {
        Stop();
        return;
      }
      while (!Ended) {
        IEnumerator top = stack.Peek();
        bool moved;
        try {
          moved = top.MoveNext();
        } catch (Exception e) {
          Debug.LogException(e);
          End();
          return;
        }
        if (Ended)
          return;
        if (!moved) {
          stack.Pop();
          if (stack.Count == 0)
            End();
          continue;
        }
        object current = top.Current;
        if (current is IEnumerator && !(top is CustomYieldInstruction)) {
          stack.Push((IEnumerator) current);
          continue;
        }
        if (current is YieldInstruction) {
          waitingOnEngine = true;
          RoutineKernel.Instance.StartCoroutine(ResumeAfter(current));
        }
        return;
      }
    }

    private IEnumerator ResumeAfter(object instruction) {
      yield return instruction;
      if (!Ended)
        Step();
    }

    private void End() {
      Ended = true;
      stack.Clear();
    }

    private static IEnumerator WaitForSecondsEnumerator(float seconds, Action callback) {
      yield return new UnityEngine.WaitForSeconds(seconds);
      callback();
    }

    private static IEnumerator WaitForNumberOfFramesEnumerator(int frames, Action callback) {
      for (int i = 0; i < frames; i++)
        yield return null;
      callback();
    }
  }
}
