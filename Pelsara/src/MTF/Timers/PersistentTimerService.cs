/*
 * Keeps a list of registered PersistentTimers and drops finished ones each time a timer registers.
 * The TweakPanel actions make every active timer finish sooner, which simulates time passing. The
 * service registers itself in the ServiceLocator through AutoRegisterService.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Timers
{
  [TweakableClass("General")]
  public class PersistentTimerService : AutoRegisterService<PersistentTimerService>
  {
    private List<PersistentTimer> activeTimers = new List<PersistentTimer>();

    public void RegisterTimer(PersistentTimer persistentTimer)
    {
      activeTimers.Add(persistentTimer);
      CleanupTimers();
    }

    private void CleanupTimers()
    {
      for (var i = activeTimers.Count - 1; i >= 0; i--)
      {
        if (activeTimers[i].IsFinished)
          activeTimers.RemoveAt(i);
      }
    }

    /// <summary>
    /// Each timer's completion is moved earlier by the given seconds, for example 3600 for one
    /// hour. Timers pushed past completion raise their completed event immediately.
    /// </summary>
    private void GoForwardInTime(double seconds)
    {
      CleanupTimers();

      for (var i = 0; i < activeTimers.Count; i++)
      {
        activeTimers[i].AddSeconds(-seconds);
      }
    }

    [TweakAction]
    private void GoForwardInTime_1_Minute() => GoForwardInTime(TimeSpan.FromMinutes(1).TotalSeconds);

    [TweakAction]
    private void GoForwardInTime_5_Minutes() => GoForwardInTime(TimeSpan.FromMinutes(5).TotalSeconds);

    [TweakAction]
    private void GoForwardInTime_10_Minutes() => GoForwardInTime(TimeSpan.FromMinutes(10).TotalSeconds);

    [TweakAction]
    private void GoForwardInTime_1_Hour() => GoForwardInTime(TimeSpan.FromHours(1).TotalSeconds);
  }
}
