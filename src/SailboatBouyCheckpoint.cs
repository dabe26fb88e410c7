using UnityEngine;

/// <summary>
/// A buoy of the course; the player's boat passes it by entering its trigger.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/SailboatBouyCheckpoint")]
public class SailboatBouyCheckpoint : MonoBehaviour
{
	void OnTriggerStay(Collider other)
	{
		SailboatLevel level = SailboatLevel.Current;
		if (level != null && level.CurrentCheckpoint == this && other.GetComponent<Boat>() != null) level.CheckpointPassed();
	}
}
