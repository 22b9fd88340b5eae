using UnityEngine;

namespace Pelsara.MTF.Camera {
  /// <summary>
  /// A camera position with its lens set in the inspector.
  /// </summary>
  public class CameraPositionComponent : CameraPositionComponentBase, IPanIntroCameraPosition {
    [SerializeField] private float fieldOfView = 60f;
    [SerializeField] private FixateFieldOfViewMode fixateFieldOfViewMode;
    [SerializeField] private float nearPlane = 0.3f;
    [SerializeField] private float farPlane = 1000f;
    [SerializeField] private CameraPanIntroType panIntroType;

    public FixateFieldOfViewMode FixateFieldOfViewMode {
      get { return fixateFieldOfViewMode; }
    }

    /// <summary>
    /// 0 keeps the horizontal angle on every screen, 1 the vertical one.
    /// </summary>
    public override float FixateFieldOfViewLerp {
      get { return fixateFieldOfViewMode == FixateFieldOfViewMode.Horizontal ? 0f : 1f; }
    }

    public override float FieldOfView {
      get { return fieldOfView; }
    }

    public override float NearPlane {
      get { return nearPlane; }
    }

    public override float FarPlane {
      get { return farPlane; }
    }

    public CameraPanIntroType PanIntroType {
      get { return panIntroType; }
    }

    public Vector3 Forward {
      get { return transform.forward; }
    }
  }
}
