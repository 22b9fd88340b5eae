using Pelsara.MTF.Camera.Interaction;
using UnityEngine;

namespace Pelsara.MTF.Camera {
  /// <summary>
  /// A place in the scene the camera can stand at, posed by this object's transform unless a
  /// subclass computes the pose.
  /// </summary>
  public abstract class CameraPositionComponentBase : MonoBehaviour, ICameraPosition {
    public abstract float FixateFieldOfViewLerp { get; }
    public abstract float FieldOfView { get; }
    public abstract float NearPlane { get; }
    public abstract float FarPlane { get; }

    public virtual Vector3 Position {
      get { return transform.position; }
    }

    public virtual Quaternion Rotation {
      get { return transform.rotation; }
    }

    /// <summary>
    /// Tells the group this position belongs to that the camera stands on it now.
    /// </summary>
    public virtual void OnActivated() {
      var group = transform.parent != null ? transform.parent.GetComponentInParent<CameraPositionGroup>() : null;
      if (group != null)
        group.OnPositionActivated(this);
    }
  }
}
