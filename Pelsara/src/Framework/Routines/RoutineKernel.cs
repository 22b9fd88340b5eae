using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Routines {

  /// <summary>
  /// Hidden object, made on first use and kept across scene loads, whose Update steps the running routines.
  /// </summary>
  internal class RoutineKernel : MonoBehaviour {
    private static RoutineKernel instance;
    private readonly List<Routine> routines = new List<Routine>();

    internal static RoutineKernel Instance {
      get {
        if (instance == null) {
          var gameObject = new GameObject("RoutineKernel");
          gameObject.hideFlags = HideFlags.HideAndDontSave;
          DontDestroyOnLoad(gameObject);
          instance = gameObject.AddComponent<RoutineKernel>();
        }
        return instance;
      }
    }

    internal void Add(Routine routine) {
      routines.Add(routine);
    }

    /// <summary>
    /// Routines started during this loop run to their first yield at once and are stepped from the next frame on.
    /// </summary>
    private void Update() {
      for (int i = 0, count = routines.Count; i < count; i++)
        routines[i].Update();
      routines.RemoveAll(routine => routine.Ended);
    }
  }
}
