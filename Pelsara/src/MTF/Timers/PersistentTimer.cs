/*
 * Counts down in real UTC time from a start time to a completion time and supports pausing. The
 * time fields are serialized, so the countdown carries on after reloading. The completion event is
 * raised by a framework Timer that runs for the remaining seconds; the Timer is not serialized, so
 * it is recreated when the object is constructed or deserialized. At those same points the object
 * also registers with PersistentTimerService. Pause, Resume and any change to the remaining time
 * all go through ChangeCompletionTime, which moves the completion time and restarts the Timer.
 */
using System;
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using UnityEngine;

namespace Pelsara.MTF.Timers
{
  /// <summary>
  /// A time that persists (even after unity rebuilds (the assembly) and after the game was closed.
  /// </summary>
  public sealed class PersistentTimer : ISerializationCallbackReceiver
  {
    private const string TO_STRING_FORMAT = "({0}) - {1}% - Finishes at {2}";
    /// <summary>
    /// When the completion time is moved earlier, the start time is moved back by the same amount.
    /// Example: a 60 s timer at 10 s elapsed given AddSeconds(-20) ends up at 30 s elapsed of 60,
    /// so 30 s remain.
    /// </summary>
    [SerializeField] private DateTime startTime;
    [SerializeField] private DateTime completionTime;
    [SerializeField] private bool isPaused;
    [SerializeField] private DateTime pausedTime;
    /// <summary>
    /// Total length of all finished pauses, subtracted in both Duration and ElapsedTime.
    /// </summary>
    [SerializeField] private TimeSpan pauseDuration;
    //Keep the reference to the timer to make sure the 1 minute garbage collection doesnt destroy it
    [NonSerialized] private Timer timer;

    public delegate void PersistentTimerDelegate(PersistentTimer timer);

    public event PersistentTimerDelegate OnCompletedEvent;
    public event PersistentTimerDelegate OnPausedEvent;
    public event PersistentTimerDelegate OnResumeEvent;


    public bool IsFinished => DateTime.UtcNow >= CompletionTime;
    public TimeSpan Duration => completionTime - startTime - pauseDuration;
    public float DurationAsSeconds => (float)Duration.TotalSeconds;
    public DateTime StartTime => startTime;
    /// <summary>
    /// While paused, the stored completion time is pushed back by the time spent paused so far.
    /// Example: paused 30 s ago, the timer reports a completion 30 s later than the stored one.
    /// </summary>
    public DateTime CompletionTime
    {
      get
      {
        if (isPaused)
        {
          var pauzeTime = DateTime.UtcNow - pausedTime;
          return completionTime + pauzeTime;
        }

        //Return the exact time if the duration was paused
        return completionTime;
      }
    }

    /// <summary>
    /// Freezes at pausedTime while paused, subtracts earlier pauses and is capped at Duration.
    /// </summary>
    public TimeSpan ElapsedTime
    {
      get
      {
        TimeSpan elapsedTime;

        if (IsPaused)
          elapsedTime = pausedTime - startTime;
        else
          elapsedTime = (DateTime.UtcNow - startTime);

        elapsedTime = elapsedTime - pauseDuration;

        return elapsedTime > Duration ? Duration : elapsedTime;
      }
    }

    public bool IsPaused => isPaused;
    public TimeSpan RemainingTime => Duration - ElapsedTime;
    /// <summary>
    /// Sets the completion time to now plus the given seconds.
    /// </summary>
    public void SetRemainingTime(double remainingTime)
    {
      ChangeCompletionTime(DateTime.UtcNow.AddSeconds(remainingTime));
    }
    public void SetRemainingTime(float remainingTime)
    {
      ChangeCompletionTime(DateTime.UtcNow.AddSeconds(remainingTime));
    }
    public float RemainingTimeAsSeconds => (float)RemainingTime.TotalSeconds;

    /// <summary>
    /// The Timer is started before isPaused is set, so a timer created paused starts its Timer and
    /// then pauses it at once, counting its pause from startTime.
    /// </summary>
    public PersistentTimer(TimeSpan duration, InitialTimerState initialTimerState = InitialTimerState.Running)
    {
      startTime = DateTime.UtcNow;
      completionTime = startTime + duration;
      RegisterWithService();
      StartCompletionRoutine();

      isPaused = initialTimerState == InitialTimerState.Paused;
      if (isPaused)
      {
        pausedTime = startTime;
        timer?.Pause();
      }
    }

    private void DispatchOnCompletedEvent() => OnCompletedEvent?.Invoke(this);
    private void DispatchOnPausedEventEvent() => OnPausedEvent?.Invoke(this);
    private void DispatchOnResumeEventEvent() => OnResumeEvent?.Invoke(this);

    private void StartCompletionRoutine()
    {
      if (timer != null)
      {
        //Only 1 timer needs to be present
        timer.Cancel();
        timer = null;
      }

      //Dont start the timer when it's already finished
      if (IsFinished)
        return;

      // The Timer fires 0.01 s after the remaining time.
      timer = Timer.StartTimer((float)RemainingTime.TotalSeconds + 0.01f, true, OnTimerCompleted);

      if (isPaused)
      {
        timer.Pause();
      }
    }

    /// <summary>
    /// Calling Pause again while already paused does nothing and raises no event.
    /// </summary>
    public void Pause()
    {
      if (isPaused)
        return;

      isPaused = true;
      pausedTime = DateTime.UtcNow;
      timer?.Pause();

      DispatchOnPausedEventEvent();
    }

    /// <summary>
    /// Adds the length of this pause to pauseDuration and to the completion time. Example: a 60 s
    /// timer paused for 15 s gets completion +15 s and pauseDuration +15 s, so Duration stays 60 s.
    /// </summary>
    public void Resume()
    {
      if (!isPaused)
        return;

      timer?.Resume();

      var pauzeTime = DateTime.UtcNow - pausedTime;
      pauseDuration += pauzeTime;
      ChangeCompletionTime(completionTime + pauzeTime, true);

      DispatchOnResumeEventEvent();
    }

    /// <summary>
    /// Negative values bring completion closer; PersistentTimerService uses this to jump ahead.
    /// </summary>
    public void AddSeconds(double seconds)
    {
      ChangeCompletionTime(completionTime.AddSeconds(seconds));
    }

    /// <summary>
    /// Does nothing once the timer has finished. A new time that is already past raises the
    /// completed event at once; any other new time restarts the Timer for the new remaining time.
    /// </summary>
    private void ChangeCompletionTime(DateTime newCompletionTime, bool unpause = false)
    {
      //Do nothing if the timer is already finished
      if (IsFinished)
        return;

      if (newCompletionTime < completionTime)
        //If we want to reduce the time, we need to increase the start time. (start time - difference)
        startTime -= completionTime - newCompletionTime;

      completionTime = newCompletionTime;

      if (unpause)
        isPaused = false;

      if (IsFinished)
      {
        timer?.Cancel();
        timer = null;
        OnTimerCompleted();
      }
      else
        StartCompletionRoutine();
    }

    private void OnTimerCompleted()
    {
      DispatchOnCompletedEvent();
    }

    /// <summary>
    /// Elapsed time divided by Duration, clamped to 0..1; for example 15 s of 60 s gives 0.25.
    /// </summary>
    public float NormalizedTime
    {
      get
      {
        double elapsedTime = ElapsedTime.TotalSeconds;
        double duration = Duration.TotalSeconds;

        return Mathf.Clamp01((float)elapsedTime / (float)duration);
      }
    }

    public override string ToString()
    {
      // Prints the stored completionTime, without the extension for the current pause.
      return string.Format(TO_STRING_FORMAT, GetType().Name, Mathf.RoundToInt(NormalizedTime * 100), completionTime.ToString("dd/MM/yyyy HH:mm:ss"));
    }

    /// <summary>
    /// The Timer field is not serialized, so the Timer has to be recreated here.
    /// </summary>
    public void OnAfterDeserialize()
    {
      RegisterWithService();
      StartCompletionRoutine();
    }
    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// Registers at once if the service is ready, otherwise when it becomes ready.
    /// </summary>
    private void RegisterWithService()
    {
      var persistentTimerService = new ServiceReference<PersistentTimerService>();
      if (persistentTimerService.IsReady)
        persistentTimerService.Reference.RegisterTimer(this);
      else
        persistentTimerService.WaitForInstance(instance => instance.RegisterTimer(this), ServiceInstanceState.Ready);
    }

    /// <summary>
    /// Coroutine that yields once per frame and ends at once when no Timer exists, for example when
    /// the timer has already finished.
    /// </summary>
    public IEnumerator WaitForCompletion()
    {
      while (timer != null && !timer.IsFinished)
      {
        yield return null;
      }
    }
  }
}
