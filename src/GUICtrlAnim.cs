using UnityEngine;

/// <summary>
/// Animates a control. Popup scales it up from nothing, or down to nothing when restarted in
/// reverse; at the end it is deactivated or left as it is. Enabling the script restarts it.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUICtrlAnim")]
public class GUICtrlAnim : MonoBehaviour
{
	public enum AnimType
	{
		Popup
	}
	
	public enum FinishedAction
	{
		Deactivate,
		Nothing
	}
	
	public AnimType Type;
	public FinishedAction EndType = FinishedAction.Nothing;
	public float Duration = 0.25f;
	
	private Vector3 m_Scale;
	private float m_fTime;
	private bool m_bReverse;
	private bool m_bPlaying;
	
	void Awake()
	{
		m_Scale = transform.localScale;
	}
	
	void OnEnable()
	{
		m_fTime = 0f;
		m_bPlaying = true;
	}
	
	/// <summary>
	/// Plays the animation again from its start, backwards when reverse is set.
	/// </summary>
	public void Restart(bool reverse)
	{
		m_bReverse = reverse;
		m_fTime = 0f;
		m_bPlaying = true;
	}
	
	void Update()
	{
		if (!m_bPlaying) return;
		
		m_fTime += Time.deltaTime;
		float t = Mathf.Clamp01(m_fTime / Duration);
		transform.localScale = m_Scale * (m_bReverse ? 1f - t : t);
		
		if (t >= 1f)
		{
			m_bPlaying = false;
			if (EndType == FinishedAction.Deactivate)
			{
				// The full size is put back for the next time the control is shown.
				transform.localScale = m_Scale;
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
