/*
 * A camera move over Duration, driven by Update with a progression value.
 */
using UnityEngine;

namespace Pelsara.MTF.Camera {
  public interface ICameraMovement {
    float Duration { get; }
    AnimationCurve AnimationCurve { get; }
    bool WaitForCompletion { get; }

    void Update(float progression);
  }
}
