/*
 * Which transform component, position, rotation or scale, is targeted.
 */
namespace Pelsara.MTF.Animations {
  public enum TransformProperty {
    Position,
    Rotation,
    Scale
  }
}
