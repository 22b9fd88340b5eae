using System;
using UnityEngine;

namespace Pelsara.Splines
{
	/// <summary>
	/// A position, rotation and scale in the spline's local space. LocalToWorld places a point in
	/// the frame of this point without applying scale.
	/// </summary>
	[Serializable]
	public struct SplinePoint
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;

		public Vector3 GetForward()
		{
			return rotation * Vector3.forward;
		}

		public Vector3 GetUp()
		{
			return rotation * Vector3.up;
		}

		public Vector3 GetRight()
		{
			return rotation * Vector3.right;
		}

		public Vector3 LocalToWorld(Vector3 point)
		{
			return position + rotation * point;
		}

		public Vector3 LocalToWorldDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public static SplinePoint Lerp(SplinePoint from, SplinePoint to, float fraction)
		{
			return new SplinePoint
			{
				position = Vector3.Lerp(from.position, to.position, fraction),
				rotation = Quaternion.Lerp(from.rotation, to.rotation, fraction),
				scale = Vector3.Lerp(from.scale, to.scale, fraction)
			};
		}
	}
}
