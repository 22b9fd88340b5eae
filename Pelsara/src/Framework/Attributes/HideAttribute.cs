using UnityEngine;

namespace Pelsara.Framework.Attributes {
  /// <summary>
  /// Keeps a serialized field out of the inspector; the field is still saved.
  /// </summary>
  public class HideAttribute : PropertyAttribute {
  }
}
