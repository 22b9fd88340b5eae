namespace Pelsara.Framework.UserInterface {

  /// <summary>
  /// Region where the user interface libary should search for scenes. The props are self rhetorical. Use where
  /// necessary
  /// </summary>
  public enum WindowSearchScope {
    /// <summary>
    /// None is the zero value and the default for an unset scope.
    /// </summary>
    None,
    InChildren,
    InScene
  }
}
