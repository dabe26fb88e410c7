using UnityEngine;

/// <summary>
/// A control turned by dragging across it, like a wheel. Angle runs from -MaxAngle to MaxAngle.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUICtrlRotate")]
public class GUICtrlRotate : MonoBehaviour
{
	public float MaxAngle = 90f;
	/// <summary>
	/// Degrees turned for a drag of one pixel.
	/// </summary>
	public float Sensitivity = 0.5f;
	[NullIsOK]
	public Camera GUICamera;
	
	private float m_fAngle;
	private bool m_bDragging;
	private Vector3 m_LastMouse;
	
	public float Angle
	{
		get { return m_fAngle; }
	}
	
	/// <summary>
	/// The angle as a share of MaxAngle, from -1 to 1.
	/// </summary>
	public float Value
	{
		get { return m_fAngle / MaxAngle; }
	}
	
	void Update()
	{
		if (PlatformInput.IsEnabled && Input.GetMouseButtonDown(0))
		{
			Camera cam = GUICamera != null ? GUICamera : Camera.main;
			RaycastHit hit;
			m_bDragging = collider != null && collider.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity);
			// A drag starts where it is pressed.
			m_LastMouse = Input.mousePosition;
		}
		if (m_bDragging && Input.GetMouseButton(0))
		{
			m_fAngle = Mathf.Clamp(m_fAngle + (Input.mousePosition - m_LastMouse).x * Sensitivity, -MaxAngle, MaxAngle);
			RefreshPosition();
		}
		else m_bDragging = false;
		m_LastMouse = Input.mousePosition;
	}
	
	/// <summary>
	/// Turns the control to its angle.
	/// </summary>
	public void RefreshPosition()
	{
		transform.localEulerAngles = new Vector3(0f, 0f, -m_fAngle);
	}
}
