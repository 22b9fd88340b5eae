/*
 * Playback option flags, each a distinct bit from 1 to 64, combined with |.
 */
using System;

namespace Pelsara.Framework.Audio {
  [Flags]
  public enum AudioOption {
    Looping = 1 << 0,
    Persistent = 1 << 1,
    Tracking = 1 << 2,
    UniqueSource = 1 << 3,
    AllowOverflow = 1 << 4,
    Sound_2D = 1 << 5,
		SingleInstance = 1 << 6
  }
}
