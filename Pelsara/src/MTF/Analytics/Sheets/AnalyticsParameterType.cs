/*
 * Value kinds an analytics parameter can hold, from String to Dictionary.
 */
namespace Pelsara.MTF.Analytics.Sheets {
  public enum AnalyticsParameterType {
    String,
    Integer,
    Boolean,
    Float,
    Dictionary
  }
}
