using System.Collections;
using UnityEngine;

/// <summary>
/// A level button of the menu: its name, a lock while the level is unavailable, and a star for
/// each point won.
/// </summary>
[AddComponentMenu("Scripts/GUI/MainMenuLevelButton")]
public class MainMenuLevelButton : MonoBehaviour
{
	public TextMesh TextName;
	public GameObject Locked;
	public GameObject[] Stars = new GameObject[0];
	/// <summary>
	/// Seconds between the steps of a change.
	/// </summary>
	public float StepTime = 0.3f;
	
	public SailboatLevelInfo.Description Description
	{
		set
		{
			TextName.text = value.Name;
			Locked.SetActiveRecursively(!value.IsAvailable);
			for (int i = 0; i < Stars.Length; i++) Stars[i].SetActiveRecursively(i < value.Points);
		}
	}
	
	/// <summary>
	/// Moves the button from its shown state to the new one: the lock opens, then the new stars
	/// appear one at a time.
	/// </summary>
	public IEnumerator ApplyDescription(MainMenuCameraScript owner, SailboatLevelInfo.Description to)
	{
		yield return new WaitForSeconds(StepTime);
		Locked.SetActiveRecursively(!to.IsAvailable);
		for (int i = 0; i < Stars.Length; i++)
		{
			if (Stars[i].active != i < to.Points)
			{
				yield return new WaitForSeconds(StepTime);
				Stars[i].SetActiveRecursively(i < to.Points);
			}
		}
		Description = to;
	}
}
