using System;
using UnityEngine;

namespace Pelsara.Framework.Attributes {
  /// <summary>
  /// Labels the elements of an array field with the names of an enum, element i standing for the enum value i.
  /// </summary>
  public class EnumAsIndexAttribute : PropertyAttribute {
    public readonly Type EnumType;

    public EnumAsIndexAttribute(Type enumType) {
      EnumType = enumType;
    }
  }
}
