/*
 * Evaluates a spline of cubic Bezier segments that share their end anchors. GetFPoint picks a
 * segment start and a local fraction, and GetSplinePoint combines the Bezier position and tangent
 * with rotation and scale blended between the segment's two anchors.
 */
using UnityEngine;

namespace Pelsara.Splines
{
    public class BezierSpline : NonUniformSpline
    {
		public override int PointsPerSegment => 4;

        public override SplinePoint GetFPoint(float fraction)
        {
			int startIndex = GetStartIndex( ref fraction);

			// On a looping spline, a start at the last point wraps to the first segment.
			if (IsLooping && startIndex == PointCount - 1)
				startIndex = 0;

			return GetSplinePoint( fraction, startIndex, startIndex + 1, startIndex + 2, startIndex + 3 );
        }

		public override PointType GetPointType(int index)
		{
			// With four points per segment, indices 0, 3, 6 and so on are anchors, and the two
			// points between each pair are handles.
			return (index % (PointsPerSegment - 1)) == 0 ? PointType.Anchor : PointType.Control;
		}

		public SplinePoint GetSplinePoint(float t, int pointOne, int handleOne, int handleTwo, int pointTwo)
		{
			var position = Bezier.GetPosition( t,
											   points[pointOne].position,
											   points[handleOne].position,
											   points[handleTwo].position,
											   points[pointTwo].position );

			var tangent = Bezier.GetTangent( t,
					   points[pointOne].position,
					   points[handleOne].position,
					   points[handleTwo].position,
					   points[pointTwo].position );

			var rotation = Quaternion.Lerp( points[pointOne].rotation, points[pointTwo].rotation, t );
			var normal = SplineMath.GetNormal( tangent, rotation * Vector3.up );
			// The result faces along the tangent, with the derived normal as up.
			var rotationTargeted = Quaternion.LookRotation( tangent, normal );
			var scale = Vector3.Lerp( points[pointOne].scale, points[pointTwo].scale, t );

			return new SplinePoint
			{
				position = position,
				rotation = rotationTargeted,
				scale = scale,
			};
		}
    }
}
