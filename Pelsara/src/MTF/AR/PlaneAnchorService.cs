using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.MTF.General;
using UnityEngine;
using UnityEngine.XR.iOS;

namespace Pelsara.MTF.AR
{
    /// <summary>
    /// Places the AR content on the largest tracked plane until the player fixates it; the player
    /// can shift, turn and scale it on the plane first. A plane big enough for the content is
    /// reported as acceptable.
    /// </summary>
    public class PlaneAnchorService : AutoRegisterService<PlaneAnchorService>
    {
        [SerializeField] private Transform anchoredContent;
        [SerializeField] private GameObject planeVisual;
        [SerializeField] private float minimumPlaneSize = 0.4f;
        [SerializeField] private float minimumScale = 0.02f;
        [SerializeField] private float maximumScale = 0.2f;

        private ServiceReference<ARService> arService;
        private string planeIdentifier;
        private Vector3 planePosition;
        private Quaternion planeRotation = Quaternion.identity;
        private Vector3 offset;
        private float customAngle;
        private float customScale;
        private bool isFixated;

        /// <summary>
        /// The plane shown (null when none is tracked) and whether it is big enough.
        /// </summary>
        public event Action<GameObject, bool> OnPlaneStatusUpdatedEvent;

        public bool IsFixated { get { return isFixated; } }
        public bool HasPlane { get { return planeIdentifier != null; } }
        private GameObject PlaneObject { get { return planeVisual != null ? planeVisual : gameObject; } }

        protected override void Awake()
        {
            base.Awake();
            customScale = anchoredContent != null ? anchoredContent.localScale.x : 1f;
            if (planeVisual != null)
                planeVisual.SetActive(false);
        }

        private void OnEnable()
        {
            arService.Reference.OnPlaneAddedOrUpdatedEvent += OnPlaneAddedOrUpdated;
            arService.Reference.OnPlaneRemovedEvent += OnPlaneRemoved;
            arService.Reference.StartSession();
            foreach (ARPlaneAnchor plane in arService.Reference.Planes)
                OnPlaneAddedOrUpdated(plane);
        }

        private void OnDisable()
        {
            if (!arService.Exists)
                return;
            arService.Reference.OnPlaneAddedOrUpdatedEvent -= OnPlaneAddedOrUpdated;
            arService.Reference.OnPlaneRemovedEvent -= OnPlaneRemoved;
        }

        /// <summary>
        /// Moves the content along the plane; the delta's y goes away from the viewer.
        /// </summary>
        public void AddOffsetDelta(Vector2 delta)
        {
            if (isFixated)
                return;

            offset += new Vector3(delta.x, 0f, delta.y);
            ApplyPlacement();
        }

        public void SetCustomRotationAndScale(float angleDelta, float scaleDelta)
        {
            if (isFixated)
                return;

            customAngle += angleDelta;
            customScale = Mathf.Clamp(customScale + scaleDelta, minimumScale, maximumScale);
            ApplyPlacement();
        }

        /// <summary>
        /// Leaves the content where it is for the rest of the session; the plane is no longer shown.
        /// </summary>
        public void FixateAnchor()
        {
            isFixated = true;
            if (planeVisual != null)
                planeVisual.SetActive(false);
        }

        /// <summary>
        /// The largest plane wins; a smaller one is only followed while it is the current one.
        /// </summary>
        private void OnPlaneAddedOrUpdated(ARPlaneAnchor plane)
        {
            if (isFixated)
                return;

            ARPlaneAnchor current;
            if (plane.identifier != planeIdentifier && HasPlane && TryGetPlane(planeIdentifier, out current)
                && current.extent.x * current.extent.z >= plane.extent.x * plane.extent.z)
                return;

            planeIdentifier = plane.identifier;
            planePosition = plane.transform.MultiplyPoint(plane.center);
            planeRotation = Quaternion.LookRotation(plane.transform.GetColumn(2), plane.transform.GetColumn(1));
            bool acceptable = plane.extent.x >= minimumPlaneSize && plane.extent.z >= minimumPlaneSize;

            if (planeVisual != null)
            {
                planeVisual.SetActive(true);
                planeVisual.transform.SetPositionAndRotation(planePosition, planeRotation);
                planeVisual.transform.localScale = new Vector3(plane.extent.x * 2f, 1f, plane.extent.z * 2f);
            }
            ApplyPlacement();

            if (OnPlaneStatusUpdatedEvent != null)
                OnPlaneStatusUpdatedEvent(PlaneObject, acceptable);
        }

        private void OnPlaneRemoved(ARPlaneAnchor plane)
        {
            if (isFixated || plane.identifier != planeIdentifier)
                return;

            planeIdentifier = null;
            if (planeVisual != null)
                planeVisual.SetActive(false);
            if (OnPlaneStatusUpdatedEvent != null)
                OnPlaneStatusUpdatedEvent(null, false);
        }

        private bool TryGetPlane(string identifier, out ARPlaneAnchor plane)
        {
            foreach (ARPlaneAnchor candidate in arService.Reference.Planes)
            {
                if (candidate.identifier == identifier)
                {
                    plane = candidate;
                    return true;
                }
            }
            plane = default(ARPlaneAnchor);
            return false;
        }

        private void ApplyPlacement()
        {
            if (anchoredContent == null || !HasPlane)
                return;

            anchoredContent.SetPositionAndRotation(planePosition + planeRotation * offset, planeRotation * Quaternion.Euler(0f, customAngle, 0f));
            anchoredContent.localScale = Vector3.one * customScale;
        }
    }
}
