using System;
using UnityEngine;
namespace Pelsara.Framework.Attributes {
  /// <summary>
  /// Same name as the enum in Pelsara.LaneRacers.Graphics; qualify the namespace when both are in
  /// scope.
  /// </summary>
  public enum MaterialPropertyType{
		Color,
		Vector,
		Float,
		Range,
		TexEnv
	}
}
