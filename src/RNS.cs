using UnityEngine;

/// <summary>
/// A camera path: a rounded spline through the child nodes in their order. The yaw along it is
/// taken from the nodes' rotations.
/// </summary>
[AddComponentMenu("Scripts/Camera/RNS")]
public class RNS : MonoBehaviour
{
	/// <summary>
	/// The position at t from 0 (the first node) to 1 (the last).
	/// </summary>
	public Vector3 GetPosition(float t)
	{
		int i;
		float u = Locate(t, out i);
		Vector3 p0 = Node(i - 1).position, p1 = Node(i).position, p2 = Node(i + 1).position, p3 = Node(i + 2).position;
		// Catmull-Rom: the curve passes through every node.
		return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}
	
	/// <summary>
	/// The yaw in degrees at t, turning the short way between nodes.
	/// </summary>
	public float GetAngle(float t)
	{
		int i;
		float u = Locate(t, out i);
		return Mathf.LerpAngle(Node(i).eulerAngles.y, Node(i + 1).eulerAngles.y, u);
	}
	
	private float Locate(float t, out int segment)
	{
		int segments = Mathf.Max(1, transform.childCount - 1);
		float s = Mathf.Clamp01(t) * segments;
		segment = Mathf.Min((int)s, segments - 1);
		return s - segment;
	}
	
	private Transform Node(int i)
	{
		return transform.GetChild(Mathf.Clamp(i, 0, transform.childCount - 1));
	}
}
