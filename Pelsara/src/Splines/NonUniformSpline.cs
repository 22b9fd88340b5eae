/*
 * Base for splines whose parameter does not advance evenly with arc length. UpdateDistances
 * samples GetFPoint at DISTANCE_PRECISION evenly spaced fractions per segment and stores
 * cumulative chord lengths. GetFraction and GetDistance convert between distance and fraction by
 * linear interpolation in that table, and GetDPoint chains GetFraction into GetFPoint.
 */
using UnityEngine;

namespace Pelsara.Splines
{
	public abstract class NonUniformSpline : Spline
	{
		private const int DISTANCE_PRECISION = 10;

		[SerializeField]
		private float[] distances;

		public override float TotalLength
		{
			get
			{
				return distances[distances.Length - 1];
			}
		}

		public override SplinePoint GetDPoint(float distance)
		{
			float fFraction = GetFraction(distance);
			return GetFPoint(fFraction);
		}

		/// <summary>
		/// Turns a global fraction into the first point index of its segment, and rewrites the
		/// fraction into the segment-local value. For example, with 3 segments of 4 points, 0.5
		/// gives conversion 1.5, startIndex 3, and a local fraction of 1.5 - 1 = 0.5.
		/// </summary>
		protected virtual int GetStartIndex(ref float fraction)
		{
			if (fraction < 0)
			{
				fraction = Mathf.Abs(fraction);
			}

			if (IsLooping)
			{
				fraction = SplineMath.Repeat(fraction, 1);
			}
			else
			{
				fraction = Mathf.Clamp01(fraction);
			}

			int startIndex = 0;

			// At exactly 1, the last segment is chosen and the fraction stays 1, its end.
			if (fraction == 1)
			{
				startIndex = (SegmentCount - 1) * (PointsPerSegment - 1);
			}
			else if (fraction != 0)
			{
				float conversion = fraction * SegmentCount;
				startIndex = Mathf.FloorToInt(conversion) * (PointsPerSegment - 1);
				fraction = conversion - startIndex / (PointsPerSegment - 1);
			}

			return startIndex;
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

			// This stays at Length when no entry exceeds the distance, meaning the end was
			// reached, and the method then returns 1.
			int currentIndex = distances.Length;

			for (int i = 0; i < distances.Length; i++)
			{
				if (distances[i] > distance)
				{
					currentIndex = i - 1;
					break;
				}
			}

			if (currentIndex < distances.Length)
			{
				float startDist = distances[currentIndex];
				float endDist = distances[currentIndex + 1];
				float fraction = (distance - startDist) / (endDist - startDist);

				// Entry k sits at fraction k / (n - 1). For example, with n = 30, index 4 and
				// local 0.5 give 4/29 + 0.5/29.
				float startMarker = (float)currentIndex / (distances.Length - 1);
				return startMarker + fraction / (distances.Length - 1);
			}
			else
			{
				return 1;
			}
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

			// Scales the fraction into table-index space. For example, with 11 entries, 0.35 gives
			// 3.5: end 4, start 3, and a lerp factor of 0.5.
			int endIndex = Mathf.CeilToInt(fraction * (distances.Length - 1));
			int startIndex = Mathf.Max(0, endIndex - 1);

			float lerpFactor = fraction * (distances.Length - 1) - startIndex;
			return Mathf.Lerp(distances[startIndex], distances[endIndex], lerpFactor);
		}

		protected override void OnSplineWasChanged()
		{
			UpdateDistances();
			base.OnSplineWasChanged();
		}

		protected void UpdateDistances()
		{
			if (distances == null || distances.Length != (DISTANCE_PRECISION * SegmentCount))
			{
				distances = new float[DISTANCE_PRECISION * SegmentCount];
			}

			SplinePoint startPoint = GetSplinePoint(0);

			for (int i = 1; i < distances.Length; i++)
			{
				float fraction = (float)i / (float)(distances.Length - 1);
				// This depends on the subclass's GetFPoint already reflecting the current points.
				// Straight chords between samples slightly undercount curved length.
				SplinePoint endPoint = GetFPoint(fraction);

				distances[i] = distances[i - 1] + Vector3.Distance(startPoint.position, endPoint.position);

				startPoint = endPoint;
			}
		}
	}
}
