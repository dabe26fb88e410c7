using UnityEngine;

/// <summary>
/// A sailing boat. Its sail and rudder are set by the controllers.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/SailboatBoat")]
public class SailboatBoat : MonoBehaviour
{
	/// <summary>
	/// The speed, in metres per second, from which the boat counts as fast.
	/// </summary>
	public float HighSpeed = 5f;
	/// <summary>
	/// The half-angle, in degrees, around the wind's source in which a boat cannot sail.
	/// </summary>
	public float DeadAngle = 45f;
	/// <summary>
	/// Where the wind blows to.
	/// </summary>
	public Vector3 WindDirection = Vector3.back;
	
	/// <summary>
	/// The sheet from 0 (sail in) to 1 (sail out).
	/// </summary>
	public float Sail;
	/// <summary>
	/// The rudder from -1 (port) to 1 (starboard).
	/// </summary>
	public float Rudder;
	
	public bool IsHighSpeed
	{
		get { return rigidbody.velocity.magnitude >= HighSpeed; }
	}
	
	public bool IsInDeadAngle
	{
		get { return Vector3.Angle(transform.forward, -WindDirection) < DeadAngle; }
	}
}
