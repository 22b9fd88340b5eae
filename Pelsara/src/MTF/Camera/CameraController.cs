using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Camera {
  /// <summary>
  /// Moves the game's AspectCamera between camera positions: a cut, a smooth move, or a room entry
  /// that may pan in. Another camera can take over the view for a while (SetOverrideCamera).
  /// </summary>
  [ServiceInterface]
  public partial class CameraController : SingletonBehaviour<CameraController> {
    [SerializeField] private AspectCamera aspectCamera;
    [SerializeField] private float interpolateDuration = 1f;
    [SerializeField] private AnimationCurve interpolateCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    [SerializeField] private float panIntroDistance = 2f;
    [SerializeField] private float panIntroDuration = 0.5f;
    [SerializeField] private AnimationCurve panIntroCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    private AspectCamera overrideCamera;
    private ICameraPosition currentPosition;
    private ICameraMovement movement;
    private float movementTime;

    public AspectCamera AspectCamera {
      get { return aspectCamera; }
    }

    /// <summary>
    /// The camera showing the game now: the override camera while one is set.
    /// </summary>
    public UnityEngine.Camera CurrentCamera {
      get { return (overrideCamera != null ? overrideCamera : aspectCamera).Camera; }
    }

    /// <summary>
    /// The position the camera stands at, or is moving to.
    /// </summary>
    public ICameraPosition CurrentPosition {
      get { return currentPosition; }
    }

    public void SetOverrideCamera(AspectCamera camera) {
      if (overrideCamera != null && overrideCamera != camera)
        DisableCameraOverride();

      overrideCamera = camera;
      camera.enabled = true;
      camera.Camera.enabled = true;
      aspectCamera.Camera.enabled = false;
    }

    public void DisableCameraOverride() {
      if (overrideCamera == null)
        return;

      overrideCamera.Camera.enabled = false;
      overrideCamera.enabled = false;
      overrideCamera = null;
      aspectCamera.Camera.enabled = true;
    }

    /// <summary>
    /// Cuts to the position, stopping any move.
    /// </summary>
    public void SetCameraPosition(ICameraPosition position) {
      movement = null;
      currentPosition = position;
      Apply(position.Position, position.Rotation, position.FieldOfView, position.FixateFieldOfViewLerp, position.NearPlane, position.FarPlane);
      position.OnActivated();
    }

    /// <summary>
    /// Instant cuts; Interpolate moves there smoothly from where the camera stands; Room cuts, then
    /// pans in from the side when the position asks for a pan intro.
    /// </summary>
    public void MoveToCameraPosition(ICameraPosition position, CameraMovementType movementType) {
      var panIntro = position as IPanIntroCameraPosition;
      if (movementType == CameraMovementType.Interpolate) {
        StartMovement(position, new Movement(this, position, interpolateDuration, interpolateCurve, true));
      }
      else if (movementType == CameraMovementType.Room && panIntro != null && panIntro.PanIntroType != CameraPanIntroType.None) {
        var side = Vector3.Cross(Vector3.up, panIntro.Forward).normalized * panIntroDistance;
        Apply(position.Position + (panIntro.PanIntroType == CameraPanIntroType.FromLeft ? -side : side), position.Rotation,
          position.FieldOfView, position.FixateFieldOfViewLerp, position.NearPlane, position.FarPlane);
        StartMovement(position, new Movement(this, position, panIntroDuration, panIntroCurve, false));
      }
      else {
        SetCameraPosition(position);
      }
    }

    /// <summary>
    /// Moves as MoveToCameraPosition does and waits for moves that are waited for (not pan intros).
    /// </summary>
    public IEnumerator MoveToCameraPositionEnumerator(ICameraPosition position, CameraMovementType movementType) {
      MoveToCameraPosition(position, movementType);
      while (movement != null && movement.WaitForCompletion)
        yield return null;
    }

    private void StartMovement(ICameraPosition position, ICameraMovement cameraMovement) {
      currentPosition = position;
      movement = cameraMovement;
      movementTime = 0f;
    }

    private void LateUpdate() {
      if (movement == null)
        return;

      movementTime += Time.deltaTime;
      var progression = movement.Duration > 0f ? Mathf.Clamp01(movementTime / movement.Duration) : 1f;
      movement.Update(movement.AnimationCurve.Evaluate(progression));
      if (progression < 1f)
        return;

      movement = null;
      currentPosition.OnActivated();
    }

    private void Apply(Vector3 position, Quaternion rotation, float fieldOfView, float fixateFieldOfViewLerp, float nearPlane, float farPlane) {
      aspectCamera.transform.position = position;
      aspectCamera.transform.rotation = rotation;
      aspectCamera.FieldOfView = fieldOfView;
      aspectCamera.FixateFieldOfViewLerp = fixateFieldOfViewLerp;
      aspectCamera.Camera.nearClipPlane = nearPlane;
      aspectCamera.Camera.farClipPlane = farPlane;
    }

    /// <summary>
    /// A move from the camera's pose at its start to a position; the progression may overshoot.
    /// </summary>
    private class Movement : ICameraMovement {
      private readonly CameraController controller;
      private readonly ICameraPosition target;
      private readonly Vector3 fromPosition;
      private readonly Quaternion fromRotation;
      private readonly float fromFieldOfView, fromFixateLerp, fromNearPlane, fromFarPlane;

      public Movement(CameraController controller, ICameraPosition target, float duration, AnimationCurve curve, bool waitForCompletion) {
        this.controller = controller;
        this.target = target;
        Duration = duration;
        AnimationCurve = curve;
        WaitForCompletion = waitForCompletion;
        var aspectCamera = controller.aspectCamera;
        fromPosition = aspectCamera.transform.position;
        fromRotation = aspectCamera.transform.rotation;
        fromFieldOfView = aspectCamera.FieldOfView;
        fromFixateLerp = aspectCamera.FixateFieldOfViewLerp;
        fromNearPlane = aspectCamera.Camera.nearClipPlane;
        fromFarPlane = aspectCamera.Camera.farClipPlane;
      }

      public float Duration { get; }
      public AnimationCurve AnimationCurve { get; }
      public bool WaitForCompletion { get; }

      public void Update(float progression) {
        controller.Apply(Vector3.LerpUnclamped(fromPosition, target.Position, progression),
          Quaternion.SlerpUnclamped(fromRotation, target.Rotation, progression),
          Mix(fromFieldOfView, target.FieldOfView, progression), Mix(fromFixateLerp, target.FixateFieldOfViewLerp, progression),
          Mix(fromNearPlane, target.NearPlane, progression), Mix(fromFarPlane, target.FarPlane, progression));
      }

      private static float Mix(float from, float to, float t) {
        return from + (to - from) * t;
      }
    }
  }
}
