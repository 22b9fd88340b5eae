using System;

namespace Pelsara.Framework.Enums {

  /// <summary>
  /// This script contains the possible drawing styles when rendering a EnumValue.
  /// </summary>
  public enum EnumDrawType {

    /// <summary>The default dropdown menu where you can select any value.</summary>
    Dropdown,

    /// <summary>Draws all the values from the Enum as a reference.</summary>
    AsReference,
    
    /// <summary>
    /// Unity stores enum fields as integers, so add new styles only at the end.
    /// </summary>
    MultiDropDown
  }
}
