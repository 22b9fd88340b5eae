/*
 * Classifies a comma-separated value character as normal, separator or encapsulation.
 */
namespace Pelsara.Framework.Helpers.CommaSeperatedValues {
  public enum CharType {
    Normal,
    Seperator,
    Encapsulation
  }
}
