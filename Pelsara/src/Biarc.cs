/*
 * Pairs two arcs whose lengths add up to TotalLength; CreateLineBiarc builds a straight biarc of
 * two zero-radius arcs, each taking half the axis length, so an axis of length 4 gives 2 and 2.
 */
using UnityEngine;

[System.Serializable]
public struct Biarc
{
	public Arc arcOne;
	public Arc arcTwo;

	public float TotalLength => arcOne.arcLength + arcTwo.arcLength;

	public static Biarc CreateLineBiarc(Vector3 center, Vector3 axis)
	{
		float halfLength = (axis.magnitude) / (2.0f);

		return new Biarc
		{
			arcOne = new Arc
			{
				center = center,
				axisOne = axis,
				axisTwo = axis,
				radius = 0.0f,
				angle = 0.0f,
				arcLength = halfLength,
			},

			arcTwo = new Arc
			{
				center = center,
				axisOne = axis,
				axisTwo = axis,
				radius = 0.0f,
				angle = 0.0f,
				arcLength = halfLength,
			},
		};
	}
}
