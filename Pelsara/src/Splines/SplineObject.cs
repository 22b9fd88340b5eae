/*
 * Places its GameObject at a stored distance along an assigned spline. It converts the
 * spline-local point to world space through the spline's transform, and either adopts the spline
 * rotation or resets to identity.
 */
using UnityEngine;

namespace Pelsara.Splines
{
	public class SplineObject : MonoBehaviour
	{
		[Header("Spline")]
		[SerializeField]
		private Spline spline;

		[SerializeField]
		private float distance;

		[SerializeField]
		private bool rotateToSpline;

		public Spline Spline
		{
			get { return spline; }
		}

		public float Distance
		{
			get { return distance; }
			set
			{
				if (spline != null)
				{
					// Clamped only when a spline is set, and never wrapped, even on a looping
					// spline.
					value = Mathf.Clamp(value, 0, spline.TotalLength);
				}

				distance = value;

				UpdatePosition();
			}
		}

		public SplinePoint GetSplinePoint()
		{
			return spline.GetDPoint(distance);
		}

		public void UpdatePosition()
		{
			if (spline == null)
			{
				return;
			}

			SplinePoint splinePoint = GetSplinePoint();
			transform.position = spline.transform.TransformPoint(splinePoint.position);

			if (rotateToSpline)
			{
				// The point rotation is spline-local, so it is composed with the spline's world
				// rotation.
				transform.rotation = spline.transform.rotation * splinePoint.rotation;
			}
			else
			{
				transform.rotation = Quaternion.identity;
			}
		}
	}
}
