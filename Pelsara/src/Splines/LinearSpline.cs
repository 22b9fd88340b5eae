/*
 * Evaluates a spline made of straight segments between consecutive points. The distances array
 * holds cumulative arc length at each point and is rebuilt through OnSplineWasChanged before
 * listeners are told of a change. A distance query scans that table to find the segment, then
 * lerps position and scale inside it. Rotation is either slerped between the two point rotations
 * or built from the segment direction. Fractions map to distances in proportion to TotalLength.
 */
using UnityEngine;

namespace Pelsara.Splines
{
	public class LinearSpline : Spline
	{
		/// <summary>
		/// distances[i] is the polyline length from point 0 to point i; index 0 is never written,
		/// so it stays 0.
		/// </summary>
		[SerializeField]
		private float[] distances;

		[SerializeField, Tooltip("When true the rotation is also linearly interpolated between points on the spline")]
		private bool interpolateRotation = false;

		public bool InterpolateRotation
		{
			get { return interpolateRotation; }
			set { interpolateRotation = value; }
		}

		public override int PointsPerSegment
		{
			// With two points per segment, the base SegmentCount formula gives PointCount - 1
			// segments.
			get { return 2; }
		}

		public override float TotalLength
		{
			get { return distances[distances.Length - 1]; }
		}

		public override PointType GetPointType(int index)
		{
			return PointType.Point;
		}

		public override SplinePoint GetFPoint(float fraction)
		{
			return GetDPoint(GetDistance(fraction));
		}

		public override float GetFraction(float distance)
		{
			if (IsLooping)
			{
				distance = SplineMath.Repeat(distance, TotalLength);
			}
			else
			{
				distance = Mathf.Clamp(distance, 0, TotalLength);
			}

			return distance / TotalLength;
		}

		public override SplinePoint GetDPoint(float distance)
		{
			// GetStartIndex also rewrites distance to be relative to the segment start. For
			// example, with distances {0, 3, 7} and distance 5, this gives index 1 and local
			// distance 2, so the fraction is 2 / 4 = 0.5.
			int startIndex = GetStartIndex(ref distance);
			SplinePoint pointOne = this.points[startIndex];
			SplinePoint pointTwo = this.points[startIndex + 1];

			// Clamp01 pins queries before the start, or past the end, to the first or last point
			// of the chosen segment.
			float fraction = Mathf.Clamp01(distance / (distances[startIndex + 1] - distances[startIndex]));
			Quaternion rotation;

			if (interpolateRotation)
			{
				rotation = GetInterpolatedRotation(pointOne, pointTwo, fraction);
			}
			else
			{
				rotation = GetSegmentRotation(startIndex, pointOne, pointTwo, fraction);
			}

			SplinePoint point = new SplinePoint()
			{
				position = Vector3.Lerp(pointOne.position, pointTwo.position, fraction),
				rotation = rotation,
				scale = Vector3.Lerp(pointOne.scale, pointTwo.scale, fraction)
			};

			return point;
		}

		private Quaternion GetInterpolatedRotation(SplinePoint pointOne, SplinePoint pointTwo, float fraction)
		{
			return Quaternion.Slerp(pointOne.rotation, pointTwo.rotation, fraction);
		}

		private Quaternion GetSegmentRotation(int startIndex, SplinePoint pointOne, SplinePoint pointTwo, float fraction)
		{
			Vector3 tangent;

			// At an exact segment boundary, the tangent spans the neighbouring points on both
			// sides, so the corner gets an averaged direction instead of either segment's own.
			if (startIndex != 0 && fraction < float.Epsilon)
			{
				tangent = pointTwo.position - points[startIndex - 1].position;
			}
			else if (startIndex < PointCount - 2 && fraction >= 1)
			{
				tangent = points[startIndex + 2].position - pointOne.position;
			}
			else
			{
				tangent = pointTwo.position - pointOne.position;
			}

			Vector3 normal = SplineMath.GetNormal(tangent, Vector3.up);

			return Quaternion.LookRotation(tangent, normal);
		}

		private int GetStartIndex(ref float distance)
		{
			// Distances at or below 0 use the first segment with the distance left unchanged;
			// Clamp01 later turns a negative value into fraction 0.
			if (distance <= distances[0])
			{
				return 0;

			}
			for (int s = 1; s < distances.Length; s++)
			{
				if (distance <= distances[s])
				{
					distance = distance - distances[s - 1];
					return s - 1;
				}
			}

			// Past the last entry, the last segment is used and the local distance exceeds its
			// length, which Clamp01 caps at its end.
			distance = distance - distances[distances.Length - 2];
			return distances.Length - 2;
		}

		public override float GetDistance(float fraction)
		{
			if (IsLooping)
			{
				fraction = SplineMath.Repeat(fraction, 1);
			}
			else
			{
				fraction = Mathf.Clamp01(fraction);
			}

			return fraction * distances[distances.Length - 1];
		}

		protected override void OnSplineWasChanged()
		{
			// Distances are refreshed before the base notifies listeners, so they read current
			// lengths.
			UpdateDistances();
			base.OnSplineWasChanged();
		}

		private void UpdateDistances()
		{
			// The array is reallocated only when the point count changes; otherwise the entries
			// are overwritten in place.
			if (distances == null || distances.Length != PointCount)
			{
				distances = new float[PointCount];
			}

			for (int i = 1; i < distances.Length; i++)
			{
				SplinePoint pointOne = GetSplinePoint(i - 1);
				SplinePoint pointTwo = GetSplinePoint(i);

				distances[i] = distances[i - 1] + Vector3.Distance(pointOne.position, pointTwo.position);
			}
		}
	}
}
