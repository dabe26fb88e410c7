using UnityEngine;

/// <summary>
/// The race course: the buoys in the order they are passed. Passing the first, the start line,
/// starts the race, and passing the last finishes it.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/SailboatLevel")]
public class SailboatLevel : MonoBehaviour
{
	public static SailboatLevel Current;
	
	public SailboatBouyCheckpoint[] Checkpoints = new SailboatBouyCheckpoint[0];
	
	public event System.Action<float> EventFinished;
	
	private int m_nCurrentCheckpointNo;
	private float m_fStartTime;
	
	void Awake()
	{
		Current = this;
	}
	
	public SailboatBouyCheckpoint CurrentCheckpoint
	{
		get { return m_nCurrentCheckpointNo < Checkpoints.Length ? Checkpoints[m_nCurrentCheckpointNo] : null; }
	}
	
	public int CurrentCheckpointNo
	{
		get { return m_nCurrentCheckpointNo; }
	}
	
	public int CheckpointsCount
	{
		get { return Checkpoints.Length; }
	}
	
	/// <summary>
	/// 0 until the race starts.
	/// </summary>
	public float StartTime
	{
		get { return m_fStartTime; }
	}
	
	public void CheckpointPassed()
	{
		if (m_nCurrentCheckpointNo == 0) m_fStartTime = Time.time;
		m_nCurrentCheckpointNo++;
		if (m_nCurrentCheckpointNo == Checkpoints.Length && EventFinished != null) EventFinished(Time.time - m_fStartTime);
	}
}
