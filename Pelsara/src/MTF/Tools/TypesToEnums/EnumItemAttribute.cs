using System;

namespace Pelsara.MTF.Tools.TypesToEnums {
  /// <summary>
  /// Names the member that stands for the marked class in an enum listing types, as ObjectiveType lists the objective
  /// classes and ObjectiveTypeUtility maps each member back to its class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public class EnumItemAttribute : Attribute {
    public EnumItemAttribute(string name) {
      Name = name;
    }

    public string Name { get; private set; }
  }
}
