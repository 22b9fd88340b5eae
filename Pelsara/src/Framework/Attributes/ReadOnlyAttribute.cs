using UnityEngine;

namespace Pelsara.Framework.Attributes {
  /// <summary>
  /// Shows the field greyed out in the inspector: always, or only while the named field holds the given value.
  /// </summary>
  public class ReadOnlyAttribute : PropertyAttribute {
    public readonly string FieldName;
    public readonly bool Value;

    public ReadOnlyAttribute() {
    }

    public ReadOnlyAttribute(string fieldName, bool value) {
      FieldName = fieldName;
      Value = value;
    }
  }
}
