using UnityEngine;

/// <summary>
/// Scrolls Target along Direction. CurrentScroll eases toward WantedScroll, which stays within 0
/// and MaxScroll; a drag along Direction that starts on a collider under this object moves
/// WantedScroll.
/// </summary>
[AddComponentMenu("Scripts/GUI/KineticScroll")]
public class KineticScroll : MonoBehaviour
{
	public Transform Target;
	public Vector3 Direction = Vector3.up;
	/// <summary>
	/// The share of the way to WantedScroll covered in one second.
	/// </summary>
	public float Speed = 8f;
	/// <summary>
	/// Scroll units for a drag of one pixel.
	/// </summary>
	public float DragSensitivity = 0.01f;
	[NullIsOK]
	public Camera GUICamera;
	
	protected float m_fCurrentScroll;
	protected float m_fWantedScroll;
	protected float m_fMaxScroll;
	protected bool m_bDragging;
	private Vector3 m_LastMouse;
	private Vector3 m_TargetStart;
	
	void Awake()
	{
		if (Target != null) m_TargetStart = Target.localPosition;
	}
	
	public float CurrentScroll
	{
		get { return m_fCurrentScroll; }
		set
		{
			m_fCurrentScroll = m_fWantedScroll = value;
			Apply();
		}
	}
	
	public float MaxScroll
	{
		get { return m_fMaxScroll; }
		set
		{
			m_fMaxScroll = value;
			WantedScroll = m_fWantedScroll;
		}
	}
	
	public float WantedScroll
	{
		set { m_fWantedScroll = Mathf.Clamp(value, 0f, m_fMaxScroll); }
	}
	
	void Update()
	{
		if (PlatformInput.IsEnabled && Input.GetMouseButtonDown(0))
		{
			// A drag starts where it is pressed.
			m_bDragging = IsUnder(Input.mousePosition);
			m_LastMouse = Input.mousePosition;
		}
		if (m_bDragging && Input.GetMouseButton(0))
		{
			WantedScroll = m_fWantedScroll + Vector3.Dot(Input.mousePosition - m_LastMouse, Direction.normalized) * DragSensitivity;
		}
		else if (m_bDragging)
		{
			m_bDragging = false;
			EndDrag();
		}
		m_LastMouse = Input.mousePosition;
		
		m_fCurrentScroll = Mathf.Lerp(m_fCurrentScroll, m_fWantedScroll, Speed * Time.deltaTime);
		Apply();
	}
	
	/// <summary>
	/// Called when a drag ends.
	/// </summary>
	protected virtual void EndDrag()
	{
	}
	
	private bool IsUnder(Vector3 screenPoint)
	{
		Camera cam = GUICamera != null ? GUICamera : Camera.main;
		Ray ray = cam.ScreenPointToRay(screenPoint);
		foreach (Collider area in GetComponentsInChildren<Collider>())
		{
			RaycastHit hit;
			if (area.Raycast(ray, out hit, Mathf.Infinity)) return true;
		}
		return false;
	}
	
	private void Apply()
	{
		if (Target != null) Target.localPosition = m_TargetStart + Direction * m_fCurrentScroll;
	}
}
