using UnityEngine;

namespace Pelsara.Framework.Enums {

  /// <summary>
  /// This enumeration contains the possible ways of handling values from enums
  /// </summary>
  public enum EnumItemIdentifierType {
    /// <summary>
    /// Field is the zero value, so it is the default when nothing is set.
    /// </summary>
    Field,
    Property
  }
}
