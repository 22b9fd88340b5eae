/*
 * Whether a timer starts running or paused; Running is the default.
 */
namespace Pelsara.MTF.Timers {
  public enum InitialTimerState {
    Running,
    Paused
  }
}
