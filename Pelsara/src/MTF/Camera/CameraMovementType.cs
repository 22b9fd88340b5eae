/*
 * How the camera moves to a target: interpolated, by room, or instantly.
 */
namespace Pelsara.MTF.Camera {
  public enum CameraMovementType {
    Interpolate,
    Room,
    Instant
  }
}
