namespace Pelsara.Framework.Routines {

  /// <summary>
  /// Different update types of the RoutineKernel. For more specified update orders, use the corresponding RoutineKernel
  /// Order property
  /// </summary>
  public enum UpdateType {

    /// <summary>
    /// The Kernel is executed on the same position as the RoutineComponent; Implicitly part of the Update
    /// ( Automatically sets here during initialization )
    /// </summary>
    Normal,

    /// <summary>
    /// The Kernel is executed on the same position as the FixedUpdate; Implicitly part of the FixedUpdate
    /// </summary>
    Fixed,

    /// <summary>
    /// The Kernel is executed at the end of the frame
    /// </summary>
    EndOfFrame
  }
}
