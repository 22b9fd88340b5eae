/*
 * Evaluates one cubic Bezier segment from four control points: GetPosition weights them by the
 * cubic Bernstein polynomials, and GetTangent returns the unit direction of the derivative.
 */
using UnityEngine;

namespace Pelsara.Splines
{
    public static class Bezier 
    {
		public static Vector3 GetPosition(float t, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
		{
			float parametricZero = 1f - t;
			float paramTSquared = parametricZero * parametricZero;
			float paramTCubed = t * t;

			return    p1 * (paramTSquared * parametricZero)
					+ p2 * (3.0f        * paramTSquared * t)
					+ p3 * (3.0f        * parametricZero * paramTCubed)
					+ p4 * (paramTCubed * t);
		}

		public static Vector3 GetTangent(float t, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
		{
			float paramZeroSquared = 1.0f - t;
			float paramZeroCubed = paramZeroSquared * paramZeroSquared;
			float paramTSquared = t * t;

			// These weights are one third of the derivative's, so p2 gets (1-t)(1-3t), and
			// normalizing drops that factor.
			var p	 = p1 * -paramZeroCubed
					 + p2 * (3.0f * paramZeroCubed - 2.0f * paramZeroSquared)
					 + p3 * (-3.0f * paramTSquared + 2.0f * t)
					 + p4 * paramTSquared;

			return p.normalized;
		}
    }
}
