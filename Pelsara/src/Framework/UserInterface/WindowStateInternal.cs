namespace Pelsara.Framework.UserInterface {

  /// <summary>
  /// This WindowState resembles the actual state of a Window, but provides more insight in intermediary state such as showing and hiding.
  /// Because outside world will not have to know about these states, only intenally in the WindowComponent.
  /// </summary>
  public enum WindowStateInternal {
    Uninitialized = -3,
    /// <summary>
    /// Values run from hidden to focussed. The shared values -2, 0 and 2 must stay equal to
    /// WindowState's.
    /// </summary>
    Hidden = -2,
    Hiding = -1,
    Initial = 0,
    Showing = 1,
    Shown = 2,
    Focussed = 3
  }
}
