/*
 * Static helpers for building a frame along a spline and wrapping values.
 */
using UnityEngine;

namespace Pelsara.Splines
{
	public static class SplineMath
	{
		public const float EPSILON = 0.0001f;

		#region Spline utils

		public static Vector3 GetNormal(Vector3 tangent, Vector3 up)
		{
			// If the tangent is parallel to up, the cross product is zero and the normal comes out
			// zero.
			Vector3 binormal = Vector3.Cross(up, tangent).normalized;
			return Vector3.Cross(tangent, binormal);
		}

		public static float Repeat(float value, float length)
		{
			// Only values above length wrap; negatives pass through, and a value equal to length
			// stays at length rather than 0.
			return value <= length ? value : value % length;
		}

		#endregion
	}
}
