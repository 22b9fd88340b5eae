// Stand-in for the Unity ARKit plugin's UnityARSessionNativeInterface (a device session: not rebuilt). No camera tracks the
// world on this player: a running session reports the planes a host or test hands it with ReportPlane and RemovePlane.
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
    public class UnityARSessionNativeInterface
    {
        /// A horizontal plane: its id, pose in world space, and centre and half size in the pose's space.
        public delegate void PlaneChanged(string identifier, Matrix4x4 pose, Vector3 center, Vector3 extent);
        public delegate void PlaneRemoved(string identifier);

        static readonly UnityARSessionNativeInterface session = new UnityARSessionNativeInterface();
        readonly Dictionary<string, (Matrix4x4 pose, Vector3 center, Vector3 extent)> planes = new Dictionary<string, (Matrix4x4, Vector3, Vector3)>();

        public static event PlaneChanged ARPlaneAddedOrUpdatedEvent;
        public static event PlaneRemoved ARPlaneRemovedEvent;

        public static UnityARSessionNativeInterface GetARSessionNativeInterface() => session;

        public bool IsRunning { get; private set; }

        /// Starts tracking; the planes known already are reported again.
        public void Run()
        {
            IsRunning = true;
            foreach (var plane in new List<KeyValuePair<string, (Matrix4x4 pose, Vector3 center, Vector3 extent)>>(planes))
                ARPlaneAddedOrUpdatedEvent?.Invoke(plane.Key, plane.Value.pose, plane.Value.center, plane.Value.extent);
        }

        public void Pause() => IsRunning = false;

        /// Host side: the device found or refined a plane.
        public void ReportPlane(string identifier, Matrix4x4 pose, Vector3 center, Vector3 extent)
        {
            planes[identifier] = (pose, center, extent);
            if (IsRunning) ARPlaneAddedOrUpdatedEvent?.Invoke(identifier, pose, center, extent);
        }

        /// Host side: the device lost a plane.
        public void RemovePlane(string identifier)
        {
            if (planes.Remove(identifier) && IsRunning) ARPlaneRemovedEvent?.Invoke(identifier);
        }

        /// Forgets every plane, as a new start of the device.
        public void Reset()
        {
            planes.Clear();
            IsRunning = false;
        }
    }
}
