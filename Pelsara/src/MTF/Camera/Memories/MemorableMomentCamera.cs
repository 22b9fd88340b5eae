namespace Pelsara.MTF.Camera.Memories {
  /// <summary>
  /// The camera position a memorable moment is shown and photographed from.
  /// </summary>
  public class MemorableMomentCamera : CameraPositionComponent {
  }
}
