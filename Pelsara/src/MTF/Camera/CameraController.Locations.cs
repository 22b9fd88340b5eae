using System.Collections;
using Pelsara.MTF.Gameplay.Locations.Camera;

namespace Pelsara.MTF.Camera {
  /// <summary>
  /// The moves to the camera positions named by CameraIDs.
  /// </summary>
  public partial class CameraController {
    public void SetCameraLocation(CameraID cameraID) {
      SetCameraPosition(cameraID.CameraPosition);
    }

    public IEnumerator MoveToCameraIDEnumerator(CameraID cameraID, CameraMovementType movementType) {
      return MoveToCameraPositionEnumerator(cameraID.CameraPosition, movementType);
    }
  }
}
