/*
 * Unlocks a saved achievement when this object stays in contact with the collider tagged
 * TouristCollider for longer than ObservationTime. The component removes itself once the
 * achievement is unlocked, or when no such object exists.
 */
using UnityEngine;
using System.Collections;

public class TouristAchievement : MonoBehaviour
{
	private Transform PalmIsland;
	private Collider palmIslandCollider;
	public float ObservationTime = 15.0f;
	
	private float hitTime = -1.0f;
	
	private IEnumerator Start()
	{
		if (SailboatPrefs.TouristAchievementUnlocked == true) {
			Destroy(this);
		}
		
		// The tagged object is looked up two frames after start.
		yield return null;
		yield return null;
		
		GameObject palmObject = GameObject.FindGameObjectWithTag("TouristCollider");
		PalmIsland = palmObject != null ? palmObject.transform : null;
		
		if (PalmIsland != null) {
			palmIslandCollider = PalmIsland.GetComponent<Collider>();
		} else {
			Destroy(this);
		}
	}
	
	void OnCollisionEnter (Collision collisionInfo) 
	{
		if (collisionInfo.collider == palmIslandCollider) {
			hitTime = Time.time;
		}
	}
	
	void OnCollisionExit (Collision collisionInfo) 
	{
		if (collisionInfo.collider == palmIslandCollider) {
			// This is the contact duration from entry to exit; for example, entering at 10 s and
			// leaving at 26 s gives 16, which exceeds the default of 15.
			float time = Time.time - hitTime;
			hitTime = -1.0f;
			
			if (time > ObservationTime) {
				SailboatPrefs.TouristAchievementUnlocked = true;
				GlobalGameData.Get().UnlockAchivement(216624);
				Destroy(this);
			}
		}
	}
}
