/*
 * Which axis, horizontal or vertical, keeps its field of view fixed.
 */
namespace Pelsara.MTF.Camera {
  public enum FixateFieldOfViewMode {
    Horizontal,
    Vertical
  }
}
