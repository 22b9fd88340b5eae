using UnityEngine;

/// <summary>
/// Center, radius and signed angle of one arc while a biarc is being computed.
/// </summary>
public struct SingleArc
{
	public Vector3 center;
	public float radius;
	public float angle;
}
