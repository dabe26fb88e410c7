using UnityEngine;

/// <summary>
/// A sailing boat. Its sail and rudder are set by the controllers; each physics frame they drive it
/// through its rigidbody.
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
	/// The speed, in metres per second, with the sail trimmed best.
	/// </summary>
	public float MaxSpeed = 10f;
	/// <summary>
	/// The speed, in metres per second, gained or lost in a second.
	/// </summary>
	public float Acceleration = 2f;
	/// <summary>
	/// Degrees a second turned with the rudder hard over.
	/// </summary>
	public float TurnRate = 60f;
	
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
	
	/// <summary>
	/// The best sheet for the heading: in close to the wind, out before it.
	/// </summary>
	public float BestSail
	{
		get { return Vector3.Angle(transform.forward, -WindDirection) / 180f; }
	}
	
	/// <summary>
	/// The rudder turns the boat. The sail drives it toward MaxSpeed times its trim, which falls to
	/// nothing half a sheet away from the best and in the dead angle.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		float drive = IsInDeadAngle ? 0f : Mathf.Clamp01(1f - Mathf.Abs(Sail - BestSail) * 2f);
		float speed = rigidbody.velocity.magnitude;
		float change = Acceleration * Time.deltaTime;
		speed += Mathf.Clamp(MaxSpeed * drive - speed, -change, change);
		rigidbody.velocity = transform.forward * speed;
		rigidbody.angularVelocity = Vector3.up * Rudder * TurnRate * Mathf.Deg2Rad;
	}
}
