/*
 * Camera position whose rotation can be set from a Vector3.
 */
using UnityEngine;

namespace Pelsara.MTF.Camera {
  public interface IRotatableCameraPosition {
    void SetRotation(Vector3 rotation);
  }
}
