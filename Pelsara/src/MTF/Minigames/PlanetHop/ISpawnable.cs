/*
 * Spawned object set up with its level part and optional extra objects.
 */
using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop {
  public interface ISpawnable {
    void Initialize(PlanetHopLevelPart levelPart, GameObject[] objects = null);

  }
}
