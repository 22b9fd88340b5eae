using UnityEngine;
namespace Pelsara.LaneRacers.Graphics {
  /// <summary>
  /// Separate from Pelsara.Framework.Attributes.MaterialPropertyType. The two enums differ in
  /// members and values, so never cast between them.
  /// </summary>
  public enum MaterialPropertyType{
		None = 0,
		Color = 1,
		Float = 2,
		Texture2D = 3,
		Texture = 4
	}
}
