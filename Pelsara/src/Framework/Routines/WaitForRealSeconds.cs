using UnityEngine;

namespace Pelsara.Framework.Routines {

  /// <summary>
  /// Waits in real time, so a paused or slowed Time.timeScale does not stretch the wait.
  /// </summary>
  public class WaitForRealSeconds : CustomYieldInstruction {
    private readonly float endTime;

    public WaitForRealSeconds(float seconds) {
      endTime = UnityEngine.Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting {
      get { return UnityEngine.Time.realtimeSinceStartup < endTime; }
    }
  }
}
