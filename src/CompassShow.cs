using UnityEngine;

/// <summary>
/// Shows or hides the boat's compass.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/CompassShow")]
public class CompassShow : MonoBehaviour
{
	public GameObject Compass;
	
	void Start()
	{
		ToggleCompass(SailboatPrefs.CompasEnabled);
	}
	
	public void ToggleCompass(bool show)
	{
		Compass.SetActiveRecursively(show);
	}
}
