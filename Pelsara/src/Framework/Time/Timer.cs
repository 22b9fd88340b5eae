/*
 * Counts a duration down in a routine that StartTimer launches, subtracting scaled or unscaled
 * frame time each frame, then sets IsFinished and invokes the callback. Pause and Resume only flip
 * a flag the loop reads. Cancel stops the routine, so the callback is not reached and IsFinished
 * stays false.
 */
using System;
using System.Collections;
using Pelsara.Framework.Routines;

namespace Pelsara.Framework.Time {
  /// <summary>
  /// Counts down on the frame clock, scaled or unscaled, and calls back once at the end; it can be
  /// paused, resumed and cancelled.
  /// </summary>
  public class Timer {
    readonly bool unscaledTime;
    readonly Action callback;
    float remaining;
    Routine routine;

    Timer(float duration, bool unscaledTime, Action callback) {
      remaining = duration;
      this.unscaledTime = unscaledTime;
      this.callback = callback;
    }

    public bool IsFinished { get; private set; }
    public bool IsPaused { get; private set; }
    public bool IsCancelled { get; private set; }

    public static Timer StartTimer(float duration, bool unscaledTime, Action callback) {
      var timer = new Timer(duration, unscaledTime, callback);
      timer.routine = Routine.Start(timer.Run());
      return timer;
    }

    public void Pause() {
      IsPaused = true;
    }

    public void Resume() {
      IsPaused = false;
    }

    public void Cancel() {
      IsCancelled = true;
      routine?.Stop();
    }

    IEnumerator Run() {
      while (remaining > 0f) {
        // Yields before subtracting, so a positive duration waits at least one frame; a paused
        // frame still yields but subtracts nothing.
        yield return null;
        if (!IsPaused)
          remaining -= unscaledTime ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
      }
      IsFinished = true;
      callback?.Invoke();
    }
  }
}
