namespace Pelsara.Framework.UserInterface {

  /// <summary>
  /// Contains the current state of a window instance
  /// </summary>
  public enum WindowState {

    /// <summary>
    /// These values equal WindowStateInternal's Hidden, Initial and Shown, so an int cast between
    /// the two enums keeps those three states.
    /// </summary>
    Hidden = -2,
    Initial = 0,
    Shown = 2
  }
}
