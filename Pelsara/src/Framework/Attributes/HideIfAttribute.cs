using UnityEngine;

namespace Pelsara.Framework.Attributes {
  /// <summary>
  /// Hides the field in the inspector while the named field holds the given value.
  /// </summary>
  public class HideIfAttribute : PropertyAttribute {
    public readonly string FieldName;
    public readonly bool Value;

    public HideIfAttribute(string fieldName, bool value) {
      FieldName = fieldName;
      Value = value;
    }
  }
}
