/*
 * Base class for things the player can find in AR hide-and-seek; subclasses supply the transform
 * and ranges. A tap, which comes from a pointer click while the manager is in the Playing state,
 * counts at most once between Clear calls. It counts only when the subclass allows tapping and the
 * object is seen. Seen means within SeenRange of the current camera, inside the viewport in front
 * of it, and with no blocker collider in the way. A counted tap sets found, starts FoundEnumerator
 * as a routine and raises OnFoundEvent.
 */
using System;
using System.Collections;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.General;
using Pelsara.MTF.Minigames.AR.HideAndSeek;
using Pelsara.MTF.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
  using Camera = UnityEngine.Camera;
  public abstract class Findable : MonoBehaviour, IPointerClickHandler
  {
    public event Action<Findable> OnFoundEvent;

    protected abstract Transform FindableTransform { get; }
    protected abstract float SeenRange { get; }
    protected abstract float FoundRange { get; }

    private Transform cachedFindableTransform;
    /// <summary>
    /// The abstract transform is read only until it first returns a non-null value, and that value
    /// is then reused.
    /// </summary>
    private Transform CachedFindableTransform
    {
      get
      {
        if (cachedFindableTransform == null)
        {
          cachedFindableTransform = FindableTransform;
        }
        return cachedFindableTransform;
      }
    }

    private bool found;
    public bool Found { get { return found; } }

    public virtual void Clear()
    {
      found = false;
    }

    protected virtual IEnumerator FoundEnumerator()
    {
      yield break;
    }

    public bool IsInScreenFocus()
    {
      // Squared values are compared to avoid a square root; a SeenRange of 10 compares against
      // 100.
      float distanceToCameraSqr = GetDistanceToCameraSqr();
      if(distanceToCameraSqr > SeenRange * SeenRange)
      {
        return false;
      }

      Camera mainCamera = Services.CameraController.CurrentCamera;
      Vector3 viewportPoint = mainCamera.WorldToViewportPoint(CachedFindableTransform.position);
      // Viewport x and y run from 0 to 1 across the screen, and a negative z means the point is
      // behind the camera.
      if(viewportPoint.x < 0 || viewportPoint.x > 1 || viewportPoint.y < 0 || viewportPoint.y > 1 || viewportPoint.z < 0)
      {
        return  false;
      }

      return true;
    }

    public float GetDistanceToCameraSqr()
    {
      Vector3 cameraPosition = Services.CameraController.CurrentCamera.transform.position;
      Vector3 findablePosition = CachedFindableTransform.position;

      return Vector3.SqrMagnitude(cameraPosition - findablePosition);
    }

    public bool IsSeen()
    {
      if (!IsInScreenFocus())
      {
        return false;
      }

      Vector3 from = Services.CameraController.CurrentCamera.transform.position;
      Vector3 to = CachedFindableTransform.position;

      Vector3 direction = to - from;
      Ray ray = new Ray(from, direction.normalized);

      // The ray length equals the distance to the object, so blockers beyond it don't count.
      if (Physics.Raycast(ray, direction.magnitude, Layers.HIDING_BLOCKER_MASK))
      {
        return false;
      }

      return true;
    }

    protected virtual bool CanBeTapped()
    {
      return true;
    }

    public void Tap()
    {
      if (found)
      {
        return;
      }
      

      if (CanBeTapped() && IsSeen())
      {
        // Found is set before the routine and the event run, so any tap made during them returns
        // early.
        found = true;

        Routine.Start(FoundEnumerator(), this);

        if (OnFoundEvent != null)
        {
          OnFoundEvent(this);
        }
      }
    }

    #region IPointerClickHandler implementation
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
      if (HideAndSeekManager.Instance.MinigameState == MinigameState.Playing)
      {
        Tap();
      }
    }
    #endregion
  }
}
