/*
 * Receives camera updates and manual movement speed changes from interaction code.
 */
namespace Pelsara.MTF.Camera.Interaction {
  public interface ICameraInteractionReceiver {
    void UpdateCamera();
    void SetMovementSpeed(float movementSpeed);
    void StopManualMovement(float movementSpeed);
  }
}
