using System;
using UnityEngine;

namespace Pelsara.MTF.Camera {
  /// <summary>
  /// Keeps a designed field of view on any screen shape. FixateFieldOfViewLerp 0 reads FieldOfView
  /// as the horizontal angle, 1 as the vertical angle; values between mix the two results.
  /// </summary>
  [RequireComponent(typeof(UnityEngine.Camera))]
  public class AspectCamera : MonoBehaviour {
    [SerializeField] private float fieldOfView = 60f;
    [SerializeField, Range(0f, 1f)] private float fixateFieldOfViewLerp = 1f;

    private UnityEngine.Camera cameraComponent;

    public UnityEngine.Camera Camera {
      get {
        if (cameraComponent == null)
          cameraComponent = GetComponent<UnityEngine.Camera>();
        return cameraComponent;
      }
    }

    public float FieldOfView {
      get { return fieldOfView; }
      set {
        fieldOfView = value;
        UpdateAspectRatioFoV();
      }
    }

    public float FixateFieldOfViewLerp {
      get { return fixateFieldOfViewLerp; }
      set {
        fixateFieldOfViewLerp = Mathf.Clamp01(value);
        UpdateAspectRatioFoV();
      }
    }

    private void OnEnable() {
      UpdateAspectRatioFoV();
    }

    // The screen may turn or resize, so the angle is set again every frame.
    private void LateUpdate() {
      UpdateAspectRatioFoV();
    }

    public void UpdateAspectRatioFoV() {
      double halfAngle = fieldOfView * 0.5 * Mathf.Deg2Rad;
      var verticalForHorizontal = (float)(2.0 * Math.Atan(Math.Tan(halfAngle) / Camera.aspect) * Mathf.Rad2Deg);
      Camera.fieldOfView = Mathf.Lerp(verticalForHorizontal, fieldOfView, fixateFieldOfViewLerp);
    }
  }
}
