/*
 * Unlocks a saved achievement when this boat, while at high speed, collides with another boat
 * moving against it. The component removes itself once the achievement is unlocked, when it was
 * already unlocked, or in time attack mode.
 */
using UnityEngine;
using System.Collections;

public class BanditAchievement : MonoBehaviour
{
	private SailboatBoat playerBoat;
	
	private void Start()
	{
		if (SailboatPrefs.BanditAchievementUnlocked == true) {
			Destroy(this);
		}
		
		StartCoroutine(CheckMode());	
		playerBoat = this.GetComponent<SailboatBoat>();
	}
	
	private IEnumerator CheckMode()
	{
		yield return null;
		
		SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
		if (info.RaceMode == RaceMode.TimeAttack) {
			Destroy(this);
		}
	}
	
	void OnCollisionEnter (Collision collisionInfo) 
	{
		SailboatBoat otherPlayer = collisionInfo.gameObject.GetComponent<SailboatBoat>();
		if (otherPlayer != null && playerBoat.IsHighSpeed) {
			var vel1 = playerBoat.rigidbody.velocity;
			var vel2 = otherPlayer.rigidbody.velocity;
			// A negative dot product means the two velocities point more than 90 degrees apart.
			// For example, (5,0,0) against (-3,0,1) gives -15.
			float dot = Vector3.Dot(vel1, vel2);
			if (dot < 0.0f) {
				SailboatPrefs.BanditAchievementUnlocked = true;
				Destroy(this);
			}
		}
	}
}
