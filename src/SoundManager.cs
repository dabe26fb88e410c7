/*
 * Gives lazy access to the scene's SoundManager and lists the AudioSources beneath it. Pause
 * reports paused when the listener volume is at most 0.001.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Audio/SoundManager")]
public class SoundManager : MonoBehaviour 
{
	static SoundManager s_Instance;
	
	// --------------------------------------------------------------------------------------------

	public static SoundManager Instance
	{
		get { 
			// The first lookup caches the first manager found and logs an error if several exist;
			// it stays null if there is none.
			if (s_Instance == null) {
				Object[] managers = FindObjectsOfType(typeof(SoundManager));
				
				if (managers.Length > 1)
					Debug.LogError("Wielu managerów dźwięku na scenie.");
				
				if (managers.Length > 0)
					s_Instance = (SoundManager)managers[0];
			}
			
			return s_Instance; 
		}
	}
	
	public System.Collections.IEnumerable Sources {
		get { return transform.GetComponentsInChildren<AudioSource>(); }
	}
	
	public bool Pause {
		get { return (AudioListener.volume <= 0.001f); }
		set { }
	}
	
	void Start()
	{
		Instance.Pause = false;
	}
}
