/*
 * Selects a single axis, X, Y or Z, of a vector.
 */
namespace Pelsara.MTF.Animations {
  public enum Coordinate {
    X,
    Y,
    Z
  }
}
