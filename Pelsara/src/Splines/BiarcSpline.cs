/*
 * Builds one biarc for every four-point segment of the spline's control points and answers
 * position, fraction and distance queries from those cached arcs. OnSplineWasChanged rebuilds the
 * biarc array and the summed length, and every query reads that cache, so results match the last
 * change. A distance query walks the biarcs to find the one it falls in, samples its first or
 * second arc, and takes a facing from the arc geometry. It then blends that facing with the
 * rotation and scale of the segment's end control points. A static helper maps a distance on one
 * biarc spline onto another, biarc by biarc.
 */
using Pelsara.Utilities;
using UnityEngine;

namespace Pelsara.Splines
{
    public class BiarcSpline : Spline
    {
        #region Private

        /// <summary>
        /// One entry per segment, rebuilt by UpdateCachedBiarcs; entry i spans control points i*3
        /// to i*3+3.
        /// </summary>
        [SerializeField] private Biarc[] biarcs;
        /// <summary>
        /// Sum of all biarc lengths from the last rebuild; GetFraction divides by it and
        /// GetDistance multiplies by it.
        /// </summary>
        [SerializeField] private float totalLength;

        #endregion

        #region Public

        public BiarcSpline()
        {
        }

        public Biarc[] Biarcs => biarcs;

        /// <inheritdoc />
        public override float TotalLength => totalLength;

        /// <inheritdoc />
        public override int PointsPerSegment => 4;

        /// <inheritdoc />
        public override PointType GetPointType(int index)
        {
            // Each segment uses three new indices, so only multiples of 3 are on-curve points: 0,
            // 3 and 6 are Points, while 1, 2, 4 and 5 are invisible tangent handles.
            return index % (PointsPerSegment - 1) != 0 ? PointType.Invisible : PointType.Point;
        }

        /// <inheritdoc />
        public override SplinePoint GetFPoint(float fraction)
        {
            float distance = GetDistance(fraction);
            return GetDPoint(distance);
        }

        /// <inheritdoc />
        public override float GetFraction(float distance)
        {
            // Looping splines wrap the distance into the spline's length; open splines clamp it to
            // the ends.
            if (IsLooping)
                distance = SplineMath.Repeat(distance, totalLength);
            else
                distance = Mathf.Clamp(distance, 0.0f, totalLength);

            return distance / totalLength;
        }

        /// <inheritdoc />
        public override SplinePoint GetDPoint(float distance)
        {
            // Find biarc to use.
            int biarcIndex = biarcs.Length - 1;
            // Defaults to the last biarc, which is also where the loop stops if every earlier
            // biarc is too short.
            Biarc biarc = biarcs[biarcIndex];
            for (int i = 0; i < biarcs.Length; i++)
            {
                // The last-index test sends any leftover distance to the final biarc. With lengths
                // 5, 3 and 4, a distance of 7 skips biarc 0 (7 > 5, leaving 2) and stops at biarc
                // 1 with a local distance of 2.
                if (distance <= biarcs[i].TotalLength || i == biarcs.Length - 1)
                {
                    biarc = biarcs[i];
                    biarcIndex = i;
                    break;
                }

                distance -= biarcs[i].TotalLength;
            }

            // Get normalized t value and which arc to use.
            float fraction;
            Vector3 arcPoint;
            SplinePoint point;
            
            // Local distances shorter than the first arc sample arc one; longer ones sample arc
            // two, measured from where arc one ends.
            if (distance < biarc.arcOne.arcLength)
            {
                fraction = distance / biarc.arcOne.arcLength;
                arcPoint = BiarcInterpolation.GetArcOnePoint(biarc.arcOne, fraction);
                point = GetSplinePoint(biarc.arcOne, arcPoint, true);
            }
            else
            {
                // A zero-length second arc yields fraction 1 instead of dividing by zero.
                fraction = biarc.arcTwo.arcLength > 0.0f ? (distance - biarc.arcOne.arcLength) / biarc.arcTwo.arcLength : 1.0f;
                arcPoint = BiarcInterpolation.GetArcTwoPoint(biarc.arcTwo, fraction);
                point = GetSplinePoint(biarc.arcTwo, arcPoint, false);
            }
            
            // Lerp between the start and end, with ease in and out between the whole spline.
            float easedFraction = EaseUtils.InOutQuad(biarc.TotalLength > 0.0f ? distance / biarc.TotalLength : 1.0f);
            // The eased value is the local distance over this biarc's own length, so it runs 0 to
            // 1 across each biarc and weights that biarc's end-point rotation and scale.
            point = SetLerpedRotationAndScale(point, biarcIndex, easedFraction);
            
            return point;
        }

        /// <inheritdoc />
        public override float GetDistance(float fraction)
        {
            if (IsLooping)
                fraction = SplineMath.Repeat(fraction, 1.0f);
            else
                fraction = Mathf.Clamp01(fraction);

            return fraction * totalLength;
        }

        #endregion

        #region Private

        private SplinePoint SetLerpedRotationAndScale(SplinePoint point, int biarcIndex, float fraction)
        {
            // Find start and end points.
            int startPointIndex = biarcIndex * (PointsPerSegment - 1);
            // The segment's end point is three indices on, so biarc 2 blends between control
            // points 6 and 9.
            int endPointIndex = startPointIndex + PointsPerSegment - 1;

            SplinePoint startPoint = GetSplinePoint(startPointIndex);
            SplinePoint endPoint = GetSplinePoint(endPointIndex);

            // Apply lerped rotation and scale.
            point.rotation *= Quaternion.Lerp(startPoint.rotation, endPoint.rotation, fraction);
            // The rotation is composed with the arc facing rather than replacing it; the scale is
            // replaced, so the Vector3.one set by the arc overload never reaches callers.
            point.scale = Vector3.Lerp(startPoint.scale, endPoint.scale, fraction);

            return point;
        }
        
        /// <summary>
        /// Builds a point at an arc sample whose rotation faces along the arc's tangent, or along
        /// the negated first axis when the arc is a straight line.
        /// </summary>
        private SplinePoint GetSplinePoint(Arc arc, Vector3 arcPoint, bool firstArc)
        {
            Quaternion rotation = Quaternion.identity;
            
            // Radii below 0.0001 count as a straight segment and take the else branch.
            if (arc.radius >= 0.0001f)
            {
                // Get rotation from arc.
                Vector3 biarcToArc = arc.center - arcPoint;
                Vector3 arcNormal = Vector3.Cross(arc.axisOne, arc.axisTwo).normalized;

                // Flip the normal so it points up.
                float dot = Vector3.Dot(arcNormal, Vector3.up);
                // Flipping both the normal and the vector to the center keeps their cross
                // product's direction while making the normal face upward.
                if (dot < 0)
                {
                    arcNormal *= -1;
                    biarcToArc *= -1;
                }
                
                // The operand order is reversed for the second arc, so the two arcs of a biarc
                // yield tangents of opposite handedness from the same center vector.
                Vector3 forward = firstArc ? Vector3.Cross(biarcToArc, arcNormal) : Vector3.Cross(arcNormal, biarcToArc);
                // LookRotation cannot take a zero vector, so a degenerate cross product leaves the
                // identity rotation.
                if (forward != Vector3.zero)
                {
                    rotation = Quaternion.LookRotation(forward, Vector3.up);
                }
            }
            else
            {
                // Handle straight edge case.
                rotation = Quaternion.LookRotation(-arc.axisOne, Vector3.up);
            }

            return new SplinePoint
            {
                position = arcPoint,
                rotation = rotation,
                scale = Vector3.one
            };
        }

        /// <inheritdoc />
        protected override void OnSplineWasChanged()
        {
            // Rebuilds the cache before the base call, so the base handling and anything it
            // triggers read the new biarcs and length.
            UpdateCachedBiarcs();
            
            base.OnSplineWasChanged();
        }

        private void UpdateCachedBiarcs()
        {
            // Initialize biarcs.
            if (biarcs == null || biarcs.Length != SegmentCount)
            {
                // Reallocates only when the segment count changed; otherwise the array is
                // overwritten in place.
                biarcs = new Biarc[SegmentCount];
            }
            
            // Reset here because the length is summed again over every biarc below.
            totalLength = 0.0f;
            
            // Recompute biarcs.
            for (int i = 0; i < biarcs.Length; i++)
            {
                // Get start and end points.
                int startPointIndex = i * (PointsPerSegment - 1);
                // Segment i reads control points i*3 to i*3+3; segment 1 uses points 3, 4, 5 and
                // 6.
                SplinePoint startPoint = GetSplinePoint(startPointIndex);
                SplinePoint offsetStartPoint = GetSplinePoint(startPointIndex + 1);
                Vector3 startTangent = (offsetStartPoint.position - startPoint.position).normalized;
                
                SplinePoint endPoint = GetSplinePoint(startPointIndex + 2);
                SplinePoint offsetEndPoint = GetSplinePoint(startPointIndex + 3);
                // The end tangent runs from the third point to the fourth, and the biarc ends at
                // the fourth point, not the third.
                Vector3 endTangent = (offsetEndPoint.position - endPoint.position).normalized;

                // Create biarc at start -> end.
                biarcs[i] = BiarcInterpolation.
                    ComputeBiarcs(startPoint.position, startTangent, offsetEndPoint.position, endTangent);

                // Update total length.
                totalLength += biarcs[i].TotalLength;
            }
        }

        /// <summary>
        /// Sums the lengths of all biarcs before the one holding the index, giving the distance
        /// where that segment starts. Index 6 maps to biarc 2, so it returns the lengths of biarcs
        /// 0 and 1 added together.
        /// </summary>
        public float GetDistanceFromIndex(int index)
        {
            index = GetStartIndex(index);
            
            // Compute biarc index.
            int biarcIndex = index / (PointsPerSegment - 1);

            // Compute distance from biarcs.
            float distance = 0.0f;
            for (int i = 0; i < biarcIndex; i++)
            {
                distance += biarcs[i].TotalLength;
            }

            return distance;
        }
        
        #endregion

        #region Event Callbacks
        
        /// <inheritdoc />
        protected override void OnDrawGizmosSelected()
        {
            base.OnDrawGizmosSelected();

            // Nothing is drawn before the first rebuild has created the array.
            if (biarcs == null)
                return;

            for (int i = 0; i < biarcs.Length; i++)
            {
                DrawArc(biarcs[i].arcOne);
                DrawArc(biarcs[i].arcTwo);
            }
        }

        private void DrawArc(Arc arc)
        {
            // Only the center goes through the transform; the normalized axes are added as they
            // stand, each drawn one unit long.
            Vector3 position = transform.TransformPoint(arc.center);
            
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(position, position + arc.axisOne.normalized);
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(position, position + arc.axisTwo.normalized);
        }
        
        #endregion
    }
    
    /// <summary>
    /// Converts distances between two biarc splines so a point keeps its relative place within the
    /// matching biarc.
    /// </summary>
    public static class BiarcSplineUtility
    {
        /// <summary>
        /// Projects a distance on a source biarc spline to a target biarc spline.\n
        /// Done by mapping the distance at [t = distance / sourceSpline.TotalLength] on each biarc pair
        /// on both splines.
        /// </summary>
        public static float ProjectDistanceOnto(BiarcSpline source, BiarcSpline target, float distance)
        {
            // Don't project per biarc if they have different amounts of biarcs.
            if (source.Biarcs.Length != target.Biarcs.Length)
            {
                // With unequal biarc counts the distance is mapped by overall proportion: 3 on a
                // source of length 12 becomes 2 on a target of length 8.
                return target.TotalLength * (distance / source.TotalLength);
            }
            
            // Loop through each biarc on the source.
            float traversedDistance = 0.0f;
            for (int i = 0; i < source.Biarcs.Length; i++)
            {
                float length = source.Biarcs[i].TotalLength;
                
                // Check if the distance is on this biarc.
                if (distance <= length)
                {
                    // Source lengths 4 and 6 with target lengths 2 and 3: a distance of 7 passes
                    // biarc 0, leaving 3 with 2 traversed, then t = 0.5 on biarc 1 gives 2 + 1.5 =
                    // 3.5.
                    float t = distance / length;
                    return traversedDistance + t * target.Biarcs[i].TotalLength;
                }
                
                // Add traversed distance and move onto next biarc.
                traversedDistance += target.Biarcs[i].TotalLength;
                
                // The running total is kept in target lengths, while the remaining distance is
                // kept in source lengths.
                distance -= length;
            }

            // Handled by top loop code, only needed to make the compiler happy.
            return traversedDistance;
        }
        
    }
}
