/*
 * A camera pose with field of view and clip planes, notified through OnActivated.
 */
using UnityEngine;

namespace Pelsara.MTF.Camera {
  public interface ICameraPosition {
    float FixateFieldOfViewLerp { get; }
    float FieldOfView { get; }
    Vector3 Position { get; }
    Quaternion Rotation { get; }
    float NearPlane { get; }
    float FarPlane { get; }
    void OnActivated();
  }
}
