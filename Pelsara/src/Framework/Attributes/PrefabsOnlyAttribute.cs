using UnityEngine;

namespace Pelsara.Framework.Attributes {
  /// <summary>
  /// Lets the inspector accept only prefab assets, not scene objects, for the field.
  /// </summary>
  public class PrefabsOnlyAttribute : PropertyAttribute {
  }
}
