namespace Pelsara.MTF.Camera {
  /// <summary>
  /// How the camera comes in when it enters a position by a Room move: None cuts to it, the others
  /// pan in from the side named, relative to the position's forward.
  /// </summary>
  public enum CameraPanIntroType {
    None,
    FromLeft,
    FromRight
  }
}
