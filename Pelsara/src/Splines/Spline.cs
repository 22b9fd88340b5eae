using System;
using UnityEngine;

namespace Pelsara.Splines
{
	/// <summary>
	/// Base spline. Points are stored in local space, and consecutive segments share their end
	/// point.
	/// </summary>
	public abstract class Spline : MonoBehaviour
	{
		private const int DISTANCE_PRECISION = 10;

		/// <summary>
		/// Spline.OnSplineChanged(Spline source) - Invoked when a spline was changed
		/// This allows for other objects (like a mesh generator) to update their content when the control points were moved in the editor.
		/// To use this; subscribe to this action via this code: Spline.OnSplineChanged += MySplineChangedMethod;
		/// Don't forget to unsubscribe as well via: Spline.OnSplineChanged -= MySplineChangedMethod;
		/// </summary>
		public static event Action<Spline> OnSplineChanged = delegate { };

		public abstract float TotalLength
		{
			get;
		}

		public abstract int PointsPerSegment
		{
			get;
		}

		public abstract SplinePoint GetFPoint(float fraction);
		public abstract float GetFraction(float distance);
		public abstract SplinePoint GetDPoint(float distance);
		public abstract float GetDistance(float fraction);

		public abstract PointType GetPointType(int index);

		[SerializeField]
		private bool isLooping = true;

		/// <summary>
		/// Property for whether or not the spline should loop.
		/// </summary>
		public bool IsLooping
		{
			get
			{
				// A spline with a single segment never reports itself as looping.
				return isLooping && SegmentCount > 1;
			}
			set
			{
				if (isLooping == value)
				{
					return;
				}

				isLooping = value;

				if (isLooping)
				{
					// Turning looping on moves the last point onto the first.
					SetSplinePoint(points.Length - 1, points[0]);
				}
			}
		}

		/// <summary>
		/// Searches an approximation of the distance that is closest to the query Position
		/// Try to give a last known distance that is as close to the actual distance as possible to improve performance
		/// </summary>
		/// <param name="queryPosition">The position to search the spline for</param>
		/// <param name="lastKnownDistance">A lastknown distance for the position, closest the actual answer, the faster result you get</param>
		/// <returns>The distance that is closest to position</returns>
		public virtual float GetDistanceForPoint(Vector3 queryPosition, float lastKnownDistance, float stepSize)
		{
			// Hill-climbs in stepSize increments from lastKnownDistance and returns the last
			// distance before the result gets farther away. It finds only the nearest local
			// minimum.
			float distance = lastKnownDistance;

			Vector3 closestPoint = GetDPoint(distance).position;
			float closestSqrDist = (closestPoint - queryPosition).sqrMagnitude;
			float prevDistance = distance;
			float prevSqrDist = closestSqrDist;

			float newDist = lastKnownDistance + stepSize;
			float oldDist = lastKnownDistance - stepSize;

			Vector3 newPoint = GetDPoint(newDist).position;
			Vector3 oldPoint = GetDPoint(oldDist).position;

			float newDistance = (newPoint - queryPosition).sqrMagnitude;
			float oldDistance = (oldPoint - queryPosition).sqrMagnitude;

			float direction;
			if (newDistance < oldDistance)
			{
				direction = 1;

				closestPoint = newPoint;
				distance = newDist;
				closestSqrDist = newDistance;
			}
			else
			{
				direction = -1;

				closestPoint = oldPoint;
				distance = oldDist;
				closestSqrDist = oldDistance;
			}

			// Stops at the first step that does not come closer.
			while (prevSqrDist > closestSqrDist)
			{
				prevSqrDist = closestSqrDist;
				prevDistance = distance;

				distance += direction * stepSize;
				closestPoint = GetDPoint(distance).position;

				closestSqrDist = (closestPoint - queryPosition).sqrMagnitude;
			}

			return prevDistance;
		}

		/// <summary>
		/// Get the closest approximation of the fraction that represents the position (Uses binair search)
		/// </summary>
		/// <param name="queryPosition">The point to search the spline for</param>
		/// <param name="accuracy">The tolerance to which the simulation has to be accurate</param>
		/// <returns>The fraction which is closest to the value</returns>
		public virtual float GetFractionForPoint(Vector3 queryPosition, float accuracy = 0.1f)
		{
			// Halves the interval toward whichever end is nearer. Only the ends are compared, so
			// it can settle on a locally nearest part.
			float upper = 1.0f;
			float lower = 0.0f;

			Vector3 upperPoint = GetFPoint(upper).position;
			Vector3 lowerPoint = GetFPoint(lower).position;

			float upperSqrMag = (upperPoint - queryPosition).sqrMagnitude;
			float lowerSqrMag = (lowerPoint - queryPosition).sqrMagnitude;

			while (upper - lower > accuracy)
			{
				if (lowerSqrMag > upperSqrMag)
				{
					lower = (upper + lower) / 2;
				}
				else
				{
					upper = (upper + lower) / 2;
				}

				upperPoint = GetFPoint(upper).position;
				lowerPoint = GetFPoint(lower).position;

				upperSqrMag = (upperPoint - queryPosition).sqrMagnitude;
				lowerSqrMag = (lowerPoint - queryPosition).sqrMagnitude;
			}

			return (upper + lower) / 2;
		}

		public int PointCount
		{
			get
			{
				return points.Length;
			}
		}

		public SplinePoint GetSplinePoint(int index)
		{
			return points[index];
		}

		public int SegmentCount
		{
			get
			{
				// For example, 7 points with 4 per segment give (7 - 1) / 3 = 2 segments.
				return (PointCount - 1) / (PointsPerSegment - 1);
			}
		}

		[SerializeField]
		protected SplinePoint[] points = new SplinePoint[0];

		/// <summary>
		/// Gets the index of the first point on a spline
		/// </summary>
		/// <param name="index"></param>
		/// <returns>The index of the first point on the provided spline</returns>
		protected int GetStartIndex(int index)
		{
			// For example, with 4 points per segment, index 5 maps to 3.
			return index - (index % (PointsPerSegment - 1));
		}

		/// <summary>
		/// Set a point without the spline being updated afterwards
		/// Useful for large update batches
		/// </summary>
		/// <param name="index">The index of the point</param>
		/// <param name="point">The new point</param>
		public void SetSplinePointSimple(int index, SplinePoint point)
		{
			points[index] = point;
		}

		/// <summary>
		/// Set a point and update the spline & listeners afterwards
		/// Also moves handles/other connected points if needed
		/// </summary>
		/// <param name="index">The index of the point</param>
		/// <param name="point">The new point</param>
		/// <param name="mirrorMode">If true all connected points move in the exact same a 
		/// way where as if false only connected points/handles move with the same translation as another</param>
		public void SetSplinePoint(int index, SplinePoint point, bool mirrorMode = false)
		{
			SplinePoint prevPoint = points[index];
			points[index] = point;

			UpdateHandles(index, point, prevPoint, mirrorMode);
			// Must run after handles are updated: the looped copy receives the same point and
			// moves its own handles against its old value.
			UpdateLoopedPoints(index, point, mirrorMode);

			OnSplineWasChanged();
		}

		protected virtual void UpdateLoopedPoints(int index, SplinePoint point, bool mirrorMode)
		{
			if (!IsLooping)
			{
				return;
			}

			if (index == 0)
			{
				int targetIndex = points.Length - 1;
				// The target's handles are moved using its old value, so this must come before the
				// overwrite.
				UpdateHandles(targetIndex, point, points[targetIndex], mirrorMode);
				points[targetIndex] = point;
			}
			else if (index == points.Length - 1)
			{
				UpdateHandles(0, point, points[0], mirrorMode);
				points[0] = point;
			}
		}

		protected virtual void UpdateHandles(int index, SplinePoint newPoint, SplinePoint prevPoint, bool mirrorMode)
		{
			PointType pointType = GetPointType(index);

			if (pointType == PointType.Point || pointType == PointType.Anchor)
			{
				TranslateHandles(index, newPoint, prevPoint);
			}
			else if (mirrorMode)
			{
				MirrorHandles(index, newPoint);
			}
		}

		protected virtual void TranslateHandles(int index, SplinePoint newPoint, SplinePoint prevPoint)
		{
			SplinePoint splinePoint;
			Vector3 translation = newPoint.position - prevPoint.position;
			PointType pointType = GetPointType(index);

			// Handles (points of another type: handles, Bezier controls, biarc tangent points)
			// next to a moved point follow it by the same translation.
			if (index != 0 && GetPointType(index - 1) != pointType)
			{
				splinePoint = points[index - 1];
				splinePoint.position += translation;
				points[index - 1] = splinePoint;
			}

			if (index != PointCount - 1 && GetPointType(index + 1) != pointType)
			{
				splinePoint = points[index + 1];
				splinePoint.position += translation;
				points[index + 1] = splinePoint;
			}
		}

		protected virtual void MirrorHandles(int index, SplinePoint newPoint)
		{
			int startIndex = GetStartIndex(index);
			int pointOffset = index - startIndex;

			if (pointOffset == 1 && startIndex != 0)
			{
				SplinePoint connectedPoint = GetSplinePoint(startIndex);
				// Mirrors the handle on the far side of the shared point.
				points[index - 2].position = connectedPoint.position + (connectedPoint.position - newPoint.position);
			}

			if (pointOffset == PointsPerSegment - 2 && index + 2 < points.Length)
			{
				SplinePoint connectedPoint = GetSplinePoint(startIndex + PointsPerSegment - 1);
				// Mirrors the opposite handle across the segment's end point.
				points[index + 2].position = connectedPoint.position - (newPoint.position - connectedPoint.position);
			}
		}

		/// <summary>
		/// Add a new segment to this spline
		/// </summary>
		public void AddSegment()
		{
			if (PointCount == 0)
			{
				CreateInitialSegment();
			}
			else
			{
				AppendAdditionalSegment();
			}

			// Notify others about the change
			OnSplineWasChanged();
		}

		/// <summary>
		/// Inserts a new segment into the spline on the given index.
		/// Can be used to extend a Bezier spline.
		/// </summary>
		/// <param name="index">The index at which to insert the segment</param>
		public void InsertSegment(int index)
		{
			if (PointCount == 0)
			{
				CreateInitialSegment();
			}
			else if (index == PointCount - 1)
			{
				AppendAdditionalSegment();
			}
			else
			{
				InsertAdditionalSegment(index);
			}

			// Notify others about the change
			OnSplineWasChanged();
		}

		/// <summary>
		/// Create the initial spline segment in the spline
		/// </summary>
		private void CreateInitialSegment()
		{
			// First segment
			points = new SplinePoint[PointsPerSegment];

			// Apply default positions/scale/rotation
			for (int p = 0; p < points.Length; p++)
			{
				// Initial points are laid one unit apart along forward.
				Vector3 position = Vector3.forward;
				if (p != 0)
				{
					position += points[p - 1].position;
				}

				points[p] = new SplinePoint
				{
					position = position,
					rotation = Quaternion.identity,
					scale = Vector3.one
				};
			}
		}

		/// <summary>
		/// Appends an extra spline segment to the spline
		/// </summary>
		private void AppendAdditionalSegment()
		{
			// New length
			int newLength = points.Length + (PointsPerSegment - 1);

			// Copy of last point in the spline, to copy from
			SplinePoint lastSplinePointCopy = GetFPoint(1f);

			// The last point in the old spline, to copy from
			SplinePoint lastPoint = GetSplinePoint(points.Length - 1);

			// Create new array
			SplinePoint[] newPoints = new SplinePoint[newLength];

			// Copy the new array into the old
			for (int p = 0; p < newPoints.Length; p++)
			{
				// Copy the still existing points
				if (p < points.Length)
				{
					newPoints[p] = points[p];
				}
				// Setup new ones
				else
				{
					// New points continue one unit at a time along the spline's end direction.
					newPoints[p] = new SplinePoint
					{
						position = newPoints[p - 1].position + lastSplinePointCopy.GetForward(),
						rotation = lastPoint.rotation,
						scale = lastPoint.scale
					};
				}
			}
			points = newPoints;
		}

		private void InsertAdditionalSegment(int index)
		{
			int pointsToAdd = (PointsPerSegment - 1);
			// New points are inserted inside the segment containing index. They are interpolated
			// between points p - 1 and p.
			int p = GetStartIndex(index) + pointsToAdd / 2 + 1;
			int o = p;

			float stepUnit = 1f / (pointsToAdd + 1);
			SplinePoint p1 = points[p - 1];
			SplinePoint p2 = points[p];

			SplinePoint[] newPoints = new SplinePoint[points.Length + pointsToAdd];

			int counter = 0;

			for (int i = 0; i < newPoints.Length; i++)
			{
				if (i < p || i >= p + pointsToAdd)
				{
					newPoints[i] = points[counter];
					counter++;
				}
				else
				{
					// For example, with 3 points to add, the fractions are 0.25, 0.5 and 0.75.
					float fraction = stepUnit + stepUnit * (o - p);
					newPoints[o] = SplinePoint.Lerp(p1, p2, fraction);
					o++;
				}
			}

			points = newPoints;
		}

		/// <summary>
		/// Remove a segment with the given index
		/// </summary>
		/// <param name="index">The index to remove the segment from</param>
		public void RemoveSegment(int index)
		{
			// Don't need to check for a minimum spline length, because the lowest possible bezier spline
			// has 4 control points (one segment)
			int newLength = points.Length - (PointsPerSegment - 1);
			int p = GetStartIndex(index);
			int o = 0;
			SplinePoint[] newPoints = new SplinePoint[newLength];


			for (int i = 0; i < newPoints.Length; i++)
			{
				if (i == p)
				{
					// Skips the removed segment's PointsPerSegment - 1 points.
					o += (PointsPerSegment - 1);
				}

				newPoints[i] = points[o];
				o++;
			}

			points = newPoints;
			OnSplineWasChanged();
		}

		/// <summary>
		/// Removes the last spline segment
		/// </summary>
		public void RemoveLastSegment()
		{
			int newLength = points.Length - (PointsPerSegment - 1);
			SplinePoint[] newPoints = new SplinePoint[newLength];

			// Create temp to copy into the spline
			for (int t = 0; t < newPoints.Length; t++)
			{
				newPoints[t] = points[t];
			}

			points = newPoints;

			// Notify others about the change
			OnSplineWasChanged();
		}

		public void RemoveAll()
		{
			// Resets the spline to a single default segment.
			CreateInitialSegment();
			OnSplineWasChanged();
		}

		protected virtual void OnSplineWasChanged()
		{
			OnSplineChanged(this);
		}

		protected virtual void OnDrawGizmosSelected()
		{
			DrawGizmoLines();
		}

		private void DrawGizmoLines()
		{
			// Drawing needs at least one full segment.
			if (PointCount < PointsPerSegment)
			{
				return;
			}

			// Draws DISTANCE_PRECISION lines per segment, with a basis at each sample.
			int sectionCount = DISTANCE_PRECISION * SegmentCount;
			Vector3 previousPos = Vector3.zero;

			for (int i = 0; i <= sectionCount; i++)
			{
				float fraction = i / (float)sectionCount;
				SplinePoint point = GetFPoint(fraction);
				Vector3 position = transform.TransformPoint(point.position);

				Gizmos.color = Color.white;

				if (i != 0)
				{
					// Forward
					Gizmos.color = Color.blue;
					Gizmos.DrawLine(position, position + point.GetForward());

					// Up
					Gizmos.color = Color.green;
					Gizmos.DrawLine(position, position + point.GetUp());

					// Right
					Gizmos.color = Color.red;
					Gizmos.DrawLine(position, position + point.GetRight());

					// Spline Line
					Gizmos.color = Color.white;
					Gizmos.DrawLine(previousPos, position);
				}

				previousPos = position;
			}
		}
	}
}
