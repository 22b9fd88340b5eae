/*
 * Bit flags choosing eyes, body or head tracking, plus an Invert bit.
 */
using System;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals {
  [Flags]
  public enum TrackingOptions {
    UseEyes = 1 << 0,
    UseBody = 1 << 1,
    UseHead = 1 << 2,
    Invert = 1 << 3
  }
}
