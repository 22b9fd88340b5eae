/*
 * Evaluates a cubic curve through four positions and builds a spline that samples it between pairs
 * of neighboring control points. The static helper gives a position from fixed cubic weights and a
 * tangent from a finite difference. The spline picks the four control points around the segment
 * for its looping or open mode, then takes the rotation from that tangent and the scale from a
 * linear blend.
 */
using UnityEngine;

namespace Pelsara.Splines
{
    /// <summary>
    /// Uses the catmull-rom algorithm to get a smooth curve between points.
    /// https://en.wikipedia.org/wiki/Centripetal_Catmull%E2%80%93Rom_spline
    /// </summary>
    public static class Catmull
    {
        /// <summary>
        /// The four weights always sum to 1. At t = 0 they are (0, 1, 0, 0) and at t = 1 they are
        /// (0, 0, 1, 0), so the curve passes exactly through start and end.
        /// </summary>
        public static Vector3 GetPosition(float t, Vector3 previous, Vector3 start, Vector3 end, Vector3 next)
        {
            float t2 = t * t;
            float t3 = t2 * t;

            float i1 = -0.5f * t3 + t2 + -0.5f * t;
            float i2 = 1.5f * t3 + -2.5f * t2 + 0.0f * t + 1.0f;
            float i3 = -1.5f * t3 + 2.0f * t2 + 0.5f * t;
            float i4 = 0.5f * t3 - 0.5f * t2;

            return previous * i1 + start * i2 + end * i3 + next * i4;
        }

        public static Vector3 GetTangent(float t, Vector3 previous, Vector3 start, Vector3 end, Vector3 next)
        {
            // Uses a forward step of 0.01 up to t = 0.99 and a backward step beyond that, so both
            // samples stay inside 0 to 1.
            if (t <= 0.99f)
            {
                Vector3 pointA = GetPosition(t + 0.01f, previous, start, end, next);
                Vector3 pointB = GetPosition(t, previous, start, end, next);
                return (pointA - pointB).normalized;
            }
            
            Vector3 pointC = GetPosition(t, previous, start, end, next);
            Vector3 pointD = GetPosition(t - 0.01f, previous, start, end, next);
            return (pointC - pointD).normalized;
        }
    }
    
    public class CatmullSpline : NonUniformSpline
    {
        #region Constructors

        public CatmullSpline()
        {
        }

        #endregion

        #region Public Members

        public override int PointsPerSegment => 2;

        public override PointType GetPointType(int index)
        {
            return PointType.Point;
        }

        public override SplinePoint GetFPoint(float fraction)
        {
            if (IsLooping)
                return GetSplinePointLooped(fraction);
            
            return GetSplinePointNormal(fraction);
        }

        #endregion

        #region Private Members

        private SplinePoint GetSplinePointLooped(float totalT)
        {
            // GetStartIndex returns the segment's first point and rewrites totalT in place; the
            // rewritten value is passed on as the curve parameter t.
            int si = GetStartIndex(ref totalT);
            
            int i1 = si - 1;
            // Neighbors wrap modulo PointCount - 1. With 5 points, si = 3 gives end 0 and next 1.
            int i2 = (si + 1) % (PointCount - 1);
            int i3 = (si + 2) % (PointCount - 1);

            // Wrapping backward from 0 picks PointCount - 2, matching the modulo above, which
            // never yields the last index.
            if (si == 0)
            {
                // Looping at last point, so start index should be last point.
                i1 = PointCount - 2;
            }

            return GetSplinePoint(totalT, i1, si, i2, i3);
        }
        
        private SplinePoint GetSplinePointNormal(float totalT)
        {
            int si = GetStartIndex(ref totalT);
            
            // At the open ends, missing neighbors repeat the nearest real point. si = 0 uses point
            // 0 as its own previous point.
            int i1 = Mathf.Max(si - 1, 0);
            int i2 = Mathf.Min(si + 1, PointCount - 1);
            int i3 = Mathf.Min(si + 2, PointCount - 1);

            return GetSplinePoint(totalT, i1, si, i2, i3);
        }

        private SplinePoint GetSplinePoint(float t, int previous, int start, int end, int next)
        {
            SplinePoint point = new SplinePoint();
            
            point.position = Catmull.GetPosition(t, points[previous].position, points[start].position, 
                points[end].position, points[next].position);
            
            // Compute tangent rotation.
            Vector3 tangent = Catmull.GetTangent(t, points[previous].position, points[start].position, 
                points[end].position, points[next].position);
            // SplineMath.GetNormal supplies the up vector for LookRotation, derived from the
            // tangent and world up.
            Vector3 normal = SplineMath.GetNormal(tangent, Vector3.up);
            point.rotation = Quaternion.LookRotation(tangent, normal);
            
            // Linearly interpolate scaling.
            point.scale = Vector3.Lerp(points[start].scale, points[end].scale, t);
            
            return point;
        }
        
        #endregion
    }
}
