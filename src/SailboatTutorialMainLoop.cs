using UnityEngine;

/// <summary>
/// The tutorial's loop: it starts the tutorial once the scene is up and reports each buoy the
/// player passes as a completed task.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/SailboatTutorialMainLoop")]
public class SailboatTutorialMainLoop : MonoBehaviour
{
	public static event System.Action EventStartGame;
	public static event System.Action EventTaskCompleted;
	
	private int m_nCheckpointNo;
	
	void Start()
	{
		if (EventStartGame != null) EventStartGame();
	}
	
	void Update()
	{
		if (SailboatLevel.Current.CurrentCheckpointNo != m_nCheckpointNo)
		{
			m_nCheckpointNo = SailboatLevel.Current.CurrentCheckpointNo;
			if (EventTaskCompleted != null) EventTaskCompleted();
		}
	}
}
