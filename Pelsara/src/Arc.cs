using UnityEngine;

/// <summary>
/// One arc of a biarc: its points are center + axisOne * cos(a) + axisTwo * sin(a) for a running
/// over angle. A zero radius marks a straight piece along axisOne.
/// </summary>
[System.Serializable]
public struct Arc
{
	public Vector3 center;
	public Vector3 axisOne;
	public Vector3 axisTwo;
	public float radius;
	public float angle;
	public float arcLength;
}
