using UnityEngine;

namespace Pelsara.MTF.Camera {
  public static class CameraUtility {
    /// <summary>
    /// The squared distance of a point from the camera's view line (the ray from the position
    /// along the direction); points behind the camera measure from the position itself.
    /// </summary>
    public static float GetProjectedDistanceSqr(Vector3 cameraPosition, Vector3 cameraDirection, Vector3 point) {
      Vector3 direction = cameraDirection.normalized;
      Vector3 offset = point - cameraPosition;
      float along = Mathf.Max(0f, Vector3.Dot(offset, direction));
      return (offset - direction * along).sqrMagnitude;
    }
  }
}
