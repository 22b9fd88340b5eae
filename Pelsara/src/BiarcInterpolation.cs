/*
 * Connects two points with given tangents by two circular arcs that meet at a join point.
 * ComputeBiarcs derives a scalar alpha, places the join from it, and lets ComputeArc find each
 * arc's center, radius and signed angle. GetBiarcPoint maps a fraction of the total length onto
 * either the first arc, which runs from the start, or the second, which runs toward the end.
 */
using UnityEngine;
using static UnityEngine.Mathf;
using static UnityEngine.Vector3;

public static class BiarcInterpolation
{
	private const float EPSILON = 0.0001f;
	private const float TWO_PI = 2.0f * PI;

	public static Biarc ComputeBiarcs(Vector3 pointOne, Vector3 tangentOne, Vector3 pointTwo, Vector3 tangentTwo)
	{
		var pointToPoint = pointTwo - pointOne;
		var lengthSquared = Dot(pointToPoint, pointToPoint);

		// Endpoints within about 0.01 units of each other collapse to a straight line biarc.
		if (lengthSquared < EPSILON)
		{
			return Biarc.CreateLineBiarc(pointOne, pointToPoint);
		}

		var tangentSum = tangentOne + tangentTwo;
		var tangentDiff = Dot(pointToPoint, tangentSum);
		var tandentDot = Dot(tangentOne, tangentTwo);
		var tandentFactor = 2.0f * (1.0f - tandentDot);
		var alpha = 0.0f;

		// tandentFactor is 2(1 - t1·t2), which is near zero for equal unit tangents, where the
		// quadratic for alpha loses its square term.
		if (tandentFactor < EPSILON)
		{
			float pointTangentDot = Dot(pointToPoint, tangentTwo);

			// Equal tangents perpendicular to the offset give two semicircles of radius length/4;
			// for example, (0,0,0) to (4,0,0) with tangents (0,1,0) gives centers (1,0,0) and
			// (3,0,0).
			if (Abs(pointTangentDot) < EPSILON)
			{
				float length = Sqrt(lengthSquared);
				float invSquaredLength = 1.0f / lengthSquared;
				var normal = Cross(pointToPoint, tangentTwo);
				var tangent = Cross(normal, pointToPoint);

				var arcRadius = length * 0.25f;
				var axis = pointToPoint * -0.25f;

				return new Biarc
				{
					arcOne = new Arc
					{
						center = pointOne - axis,
						radius = arcRadius,
						axisOne = axis,
						axisTwo = tangent * (arcRadius * invSquaredLength),
						angle = PI,
						arcLength = PI * arcRadius,
					},

					arcTwo = new Arc
					{
						center = pointTwo + axis,
						radius = arcRadius,
						axisOne = axis * -1.0f,
						axisTwo = tangent * (-arcRadius * invSquaredLength),
						angle = PI,
						arcLength = PI * arcRadius,
					},
				};
			}
			else
			{
				alpha = lengthSquared / (4.0f * pointTangentDot);
			}
		}
		else
		{
			// This is the positive root of tandentFactor·α² + 2·tangentDiff·α - |v|² = 0, where v
			// is pointToPoint.
			float tangentFactorLengthSquared = tangentDiff * tangentDiff + tandentFactor * lengthSquared;
			alpha = (-tangentDiff + Sqrt(tangentFactorLengthSquared)) / tandentFactor;
		}

		// The join is (pointOne + pointTwo + alpha·(tangentOne - tangentTwo)) / 2.
		var tangentDifference = tangentOne - tangentTwo;
		tangentDifference = pointTwo + tangentDifference * alpha;
		tangentDifference += pointOne;
		tangentDifference *= 0.5f;

		var toMidOne = tangentDifference - pointOne;
		var toMidTwo = tangentDifference - pointTwo;

		var arcOne = ComputeArc(pointOne, tangentOne, toMidOne);
		var arcTwo = ComputeArc(pointTwo, tangentTwo, toMidTwo);

		// With a negative alpha, each arc takes the complementary sweep, so π/2 becomes 3π/2.
		if (alpha < 0.0f) //fix angle on negative alpha
		{
			arcOne.angle = Sign(arcOne.angle) * TWO_PI - arcOne.angle;
			arcTwo.angle = Sign(arcTwo.angle) * TWO_PI - arcTwo.angle;
		}

		var arcLengthOne = arcOne.radius > EPSILON ? Abs(arcOne.radius * arcOne.angle) : toMidOne.magnitude;
		var arcLengthTwo = arcTwo.radius > EPSILON ? Abs(arcTwo.radius * arcTwo.angle) : toMidTwo.magnitude;

		// axisOne runs from the center to the arc's start, and axisTwo is the tangent times the
		// radius; a straight second arc flips axisOne so that it runs from the join to pointTwo.
		return new Biarc
		{
			arcOne = new Arc
			{
				center = arcOne.center,
				radius = arcOne.radius,
				axisOne = pointOne - arcOne.center,
				axisTwo = tangentOne * arcOne.radius,
				angle = arcOne.angle,
				arcLength = arcLengthOne,
			},

			arcTwo = new Arc
			{
				center = arcTwo.center,
				radius = arcTwo.radius,
				axisOne = arcTwo.radius > EPSILON ? pointTwo - arcTwo.center : arcTwo.center - pointTwo,
				axisTwo = tangentTwo * -arcTwo.radius,
				angle = arcTwo.angle,
				arcLength = arcLengthTwo,
			},
		};
	}

	private static SingleArc ComputeArc(Vector3 point, Vector3 tangent, Vector3 pointToMid)
	{
		// The double cross product is the part of pointToMid perpendicular to tangent, and it
		// points from point toward the center.
		var orthagonal = Cross(pointToMid, tangent);
		var defaultOrthagonal = Cross(tangent, orthagonal);
		var factor = 2.0f * Dot(defaultOrthagonal, pointToMid);

		//straight line case
		if (Abs(factor) < EPSILON)
		{
			return new SingleArc
			{
				center = point + pointToMid * 0.5f,
				radius = 0.0f,
				angle = 0.0f,
			};
		}

		// For example, a point at the origin with tangent (1,0,0) and pointToMid (1,1,0) gives n
		// (0,1,0), center (0,1,0), radius 1 and angle π/2.
		float radiusFactor = Dot(pointToMid, pointToMid) / factor;
		Vector3 center = point + defaultOrthagonal * radiusFactor;
		float orthagonalLength = defaultOrthagonal.magnitude;
		float signedRadius = Abs(radiusFactor * orthagonalLength);
		float resultArcAngle = 0f;

		if (signedRadius >= EPSILON)
		{
			float invRadius = 1 / signedRadius;

			var vectorOne = point - center;
			var vectorTwo = vectorOne * invRadius;

			vectorOne = (vectorOne + pointToMid) * invRadius;

			resultArcAngle = Acos(Dot(vectorTwo, vectorOne)) * Mathf.Sign(Vector3.Dot(defaultOrthagonal, pointToMid));
		}

		return new SingleArc
		{
			center = center,
			radius = signedRadius,
			angle = resultArcAngle,
		};
	}

	public static Vector3 GetBiarcPoint(Biarc biarc, float fraction)
	{
		// For example, arc lengths 3 and 1 with fraction 0.9 give a length of 3.6, which lands 0.6
		// along the second arc.
		float arcLength = biarc.TotalLength * fraction;
		float arcFraction;

		if(arcLength < biarc.arcOne.arcLength)
		{
			arcFraction = arcLength / biarc.arcOne.arcLength;
			return GetArcOnePoint(biarc.arcOne, arcFraction);
		}
		else
		{
			arcFraction = biarc.arcTwo.arcLength > 0.0f ? (arcLength - biarc.arcOne.arcLength) / biarc.arcTwo.arcLength : 1.0f;
			return GetArcTwoPoint(biarc.arcTwo, arcFraction);
		}
	}

	public static Vector3 GetArcOnePoint(Arc arc, float fraction)
	{
		if (arc.radius < EPSILON)
		{
			return arc.center + arc.axisOne * (-fraction * 2.0f + 1.0f);
		}

		float angle = arc.angle * fraction;
		float sin = Sin(angle);
		float cos = Cos(angle);

		return arc.center + arc.axisOne * cos + arc.axisTwo * sin;
	}

	public static Vector3 GetArcTwoPoint(Arc arc, float fraction)
	{
		if (arc.radius < EPSILON)
		{
			return arc.center + arc.axisOne * (-fraction * 2.0f + 1.0f);
		}

		// The angle falls to zero as fraction rises, so this arc runs from the join to its axisOne
		// end.
		float angle = arc.angle * (1.0f - fraction);
		float sin = Sin(angle);
		float cos = Cos(angle);

		return arc.center + arc.axisOne * cos + arc.axisTwo * sin;
	}
}
