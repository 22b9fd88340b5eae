using UnityEngine;

namespace Pelsara.MTF.Tools
{
  public static class ColorUtility
  {
    /// <summary>
    /// A colour from a 0xRRGGBBAA number: 0x8239EBFF is red 130, green 57, blue 235, alpha 255.
    /// </summary>
    public static Color FromHexColorRGBA(uint rgba)
    {
      return new Color((rgba >> 24) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
    }
  }
}
