using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Pelsara.MTF.Camera.Interaction {
  /// <summary>
  /// A way for the camera through the camera positions below this object, in hierarchy order. The
  /// camera is dragged along it (with glide after release), or moved to look at a point; between two
  /// positions the pose is mixed from both.
  /// </summary>
  public class CameraPositionGroup : CameraPositionComponentBase, ICameraInteractionReceiver {
    [SerializeField] private float deceleration = 20f;

    private CameraPositionComponent[] positions;
    private float[] offsets;
    private float offset;
    private float movementSpeed;
    private bool manualMovement;
    private int movementId;

    private CameraPositionComponent[] Positions {
      get {
        if (positions == null) {
          positions = GetComponentsInChildren<CameraPositionComponent>(true);
          offsets = new float[positions.Length];
          for (int i = 1; i < positions.Length; i++)
            offsets[i] = offsets[i - 1] + Vector3.Distance(positions[i - 1].Position, positions[i].Position);
        }
        return positions;
      }
    }

    public override Vector3 Position {
      get { return At(p => p.Position, Vector3.Lerp); }
    }

    public override Quaternion Rotation {
      get { return At(p => p.Rotation, Quaternion.Slerp); }
    }

    public override float FieldOfView {
      get { return At(p => p.FieldOfView, Mathf.Lerp); }
    }

    public override float FixateFieldOfViewLerp {
      get { return At(p => p.FixateFieldOfViewLerp, Mathf.Lerp); }
    }

    public override float NearPlane {
      get { return At(p => p.NearPlane, Mathf.Lerp); }
    }

    public override float FarPlane {
      get { return At(p => p.FarPlane, Mathf.Lerp); }
    }

    /// <summary>
    /// The value at the current offset, mixed from the two positions around it.
    /// </summary>
    private T At<T>(Func<ICameraPosition, T> value, Func<T, T, float, T> lerp) {
      var all = Positions;
      int i = 0;
      while (i < all.Length - 2 && offset > offsets[i + 1])
        i++;
      if (all.Length == 1)
        return value(all[0]);
      float length = offsets[i + 1] - offsets[i];
      return lerp(value(all[i]), value(all[i + 1]), length > 0f ? (offset - offsets[i]) / length : 0f);
    }

    /// <summary>
    /// Called when one of the group's positions becomes the camera's: the group stands on it.
    /// </summary>
    public void OnPositionActivated(CameraPositionComponentBase position) {
      int index = Array.IndexOf(Positions, position);
      if (index < 0)
        return;

      StopCameraMovement();
      offset = offsets[index];
    }

    public bool IsOnDefinedCameraPosition() {
      return Positions.Select((p, i) => offsets[i]).Any(o => Mathf.Abs(o - offset) < 0.01f);
    }

    public void SetMovementSpeed(float movementSpeed) {
      movementId++;
      manualMovement = true;
      this.movementSpeed = movementSpeed;
    }

    /// <summary>
    /// The drag ended at this speed; the camera glides on and slows down.
    /// </summary>
    public void StopManualMovement(float movementSpeed) {
      manualMovement = false;
      this.movementSpeed = movementSpeed;
    }

    public void StopCameraMovement() {
      movementId++;
      manualMovement = false;
      movementSpeed = 0f;
    }

    /// <summary>
    /// Moves the camera on by its speed for this frame.
    /// </summary>
    public void UpdateCamera() {
      if (!manualMovement && movementSpeed == 0f)
        return;

      TakeOverCamera();
      if (!manualMovement)
        movementSpeed = Mathf.Sign(movementSpeed) * Mathf.Max(Mathf.Abs(movementSpeed) - deceleration * Time.deltaTime, 0f);
      ShowOffset(offset + movementSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Moves along the group until the point is in front of the camera on the given axes (1 moves,
    /// 0 keeps), easing in and out over the duration.
    /// </summary>
    public IEnumerator MoveToLookAtPositionEnumerator(Vector3 position, float duration, Vector3 axisMask) {
      TakeOverCamera();
      StopCameraMovement();
      int id = movementId;
      Vector3 from = Position;
      Vector3 forward = Rotation * Vector3.forward;
      Vector3 focus = from + forward * Vector3.Dot(position - from, forward);
      float start = offset;
      float target = NearestOffset(from + Vector3.Scale(position - focus, axisMask));

      for (float time = 0f; id == movementId; time += Time.deltaTime) {
        float progression = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
        ShowOffset(Mathf.Lerp(start, target, progression * progression * (3f - 2f * progression)));
        if (progression >= 1f)
          yield break;
        yield return null;
      }
    }

    /// <summary>
    /// When the camera stands elsewhere, the group goes on from the point of its way nearest to it.
    /// </summary>
    private void TakeOverCamera() {
      var controller = CameraController.Instance;
      if (controller.CurrentPosition != (ICameraPosition)this)
        offset = NearestOffset(controller.AspectCamera.transform.position);
    }

    private void ShowOffset(float newOffset) {
      offset = Mathf.Clamp(newOffset, 0f, offsets[Positions.Length - 1]);
      CameraController.Instance.SetCameraPosition(this);
    }

    private float NearestOffset(Vector3 point) {
      var all = Positions;
      float best = 0f, bestDistance = float.MaxValue;
      for (int i = 0; i < all.Length; i++) {
        Vector3 a = all[i].Position;
        Vector3 segment = (i + 1 < all.Length ? all[i + 1].Position : a) - a;
        float t = segment.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, segment) / segment.sqrMagnitude) : 0f;
        float distance = Vector3.Distance(point, a + segment * t);
        if (distance < bestDistance) {
          bestDistance = distance;
          best = offsets[i] + segment.magnitude * t;
        }
      }
      return best;
    }
  }
}
