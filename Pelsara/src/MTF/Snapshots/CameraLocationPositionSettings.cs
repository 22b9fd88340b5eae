/*
 * A serializable settings entry that pairs a snapshot camera location with a local position,
 * rotation and scale.
 */
using UnityEngine;
using Pelsara.MTF.Snapshots.Camera;

namespace Pelsara.MTF.Snapshots
{
    [System.Serializable]
    public class CameraLocationPositionSettings
    {
        public SnapshotCameraLocationID cameraID;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		/// <summary>
		/// Starts at one on each axis, because a default Vector3 would give zero scale.
		/// </summary>
		public Vector3 localScale = new Vector3(1, 1, 1);
    }
}
