/*
 * Bounce animation styles for house items: positional, scale, or downward.
 */
namespace Pelsara.MTF.Items.House {
  public enum BounceStyle
    {
      Positional,
      Scale,
      PositionalDown
    }

}
