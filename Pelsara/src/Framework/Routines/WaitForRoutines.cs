using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.Framework.Routines {

  /// <summary>
  /// Waits until every given routine has ended; null entries count as ended. The routines are copied, so the caller
  /// may clear its list afterwards.
  /// </summary>
  public class WaitForRoutines : CustomYieldInstruction {
    private readonly Routine[] routines;

    public WaitForRoutines(IEnumerable<Routine> routines) {
      this.routines = routines.ToArray();
    }

    public override bool keepWaiting {
      get { return routines.Any(routine => routine != null && routine.Running); }
    }
  }
}
