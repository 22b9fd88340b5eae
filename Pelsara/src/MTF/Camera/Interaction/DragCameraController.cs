using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Camera.Interaction {
  /// <summary>
  /// Turns drags on this UI object into camera movement of its receiver: the finger's motion along
  /// dragAxis, in world units per second, moves the camera the other way.
  /// </summary>
  public class DragCameraController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    private static int activeCount;

    [SerializeField] private Vector2 dragAxis = new Vector2(1f, 0f);
    [SerializeField] private float unitsPerPixel = 0.01f;

    private ICameraInteractionReceiver receiver;
    private float movementSpeed;

    /// <summary>
    /// True while a drag camera controller is enabled, so the camera follows the player's drags.
    /// </summary>
    public static bool IsActive {
      get { return activeCount > 0; }
    }

    public void SetAndUpdateCameraInteractionReceiver(ICameraInteractionReceiver cameraInteractionReceiver) {
      receiver = cameraInteractionReceiver;
      receiver.UpdateCamera();
    }

    private void OnEnable() {
      activeCount++;
    }

    private void OnDisable() {
      activeCount--;
      if (receiver != null)
        receiver.StopManualMovement(0f);
    }

    public void OnBeginDrag(PointerEventData eventData) {
      movementSpeed = 0f;
      if (receiver != null)
        receiver.SetMovementSpeed(movementSpeed);
    }

    public void OnDrag(PointerEventData eventData) {
      movementSpeed = -Vector2.Dot(eventData.delta, dragAxis.normalized) * unitsPerPixel / Mathf.Max(Time.deltaTime, 0.001f);
      if (receiver != null)
        receiver.SetMovementSpeed(movementSpeed);
    }

    public void OnEndDrag(PointerEventData eventData) {
      if (receiver != null)
        receiver.StopManualMovement(movementSpeed);
    }

    private void Update() {
      if (receiver != null)
        receiver.UpdateCamera();
    }
  }
}
