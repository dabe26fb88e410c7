/*
 * Drives a free cinematic camera rig that C toggles on and off, while G toggles the GUI camera and
 * M the cursor. The rig uses two dummies: the first follows the selected target and carries the
 * yaw, and the second carries pitch and pan. The cinematic camera's local z sets the zoom as a
 * fraction of _MaxCameraDistance. Target keys pick what to follow, and Space switches between
 * inheriting the target's rotation and following only its position. Every movement eases toward
 * its goal by a fixed fraction per frame.
 */
using UnityEngine;

public class CinematicCamera : MonoBehaviour {
	
	public Camera _CinematicCamera;
	public Camera _GuiCamera;
	public Skybox _MainCameraSkybox;
	
	[System.Serializable]
	public class TargetAndKey{
		public Transform	_Target;
		public KeyCode		_Key;
	}

	public Transform[]			_Dummies;
	public TargetAndKey[]		_Targets;
	
	Transform					m_CurrentTarget;
	
	float						m_vDummyRotationY;
	Vector3						m_vDummyTranslation;
	
	bool						m_LockRotation;
	
	Vector3						m_vLastMousePos;
	
	public float				_OrbitSensitivity	= 1.0f;
	public float				_PanSensitivity		= 1.0f;
	public float				_ZoomSensitivity	= 1.0f;
	public float				_PositionSmoothingSpeed = 0.9f;
	public float				_RotationSmoothingSpeed = 0.8f;
	public float				_ZoomSmoothingSpeed	= 1.0f;
	
	Vector3						m_LastMouse;
	bool						m_EnableCinematic;
	
	Transform 	m_CoCameraTransform;
	public float				_MaxCameraDistance;
	private float				m_fCameraPositionRelative	= 0.0f;
	private float				m_fCameraPositionTarget		= 0.0f;
	
	void Start ()
	{				
		if (_Targets.Length < 1) {
			Debug.LogError("Kogo mam obserwować, Milordzie?");
			return;
		}
		
		m_CurrentTarget = _Targets[0]._Target;
		
		// First dummy is a child of the current target.
		_Dummies[0].parent = m_CurrentTarget;
		
		m_CoCameraTransform = _CinematicCamera.transform;
		// Zoom is kept as a 0 to 1 fraction of the maximum distance; for example, a local z of 20
		// with a maximum of 40 gives 0.5.
		m_fCameraPositionRelative	= m_CoCameraTransform.localPosition.z / _MaxCameraDistance;
		m_fCameraPositionTarget		= m_fCameraPositionRelative;
	}
	
	void Update () 
	{	
		if(Input.GetKeyDown(KeyCode.C)) {
			if(!m_EnableCinematic) {//currently deactivated, activate!
				m_EnableCinematic = true;
				_CinematicCamera.enabled = true;
				_CinematicCamera.GetComponent<Skybox>().material = _MainCameraSkybox.material;
			}else {//currently activated, deactivate!
				m_EnableCinematic = false;
				_CinematicCamera.enabled = false;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.G)) {
			if (_GuiCamera.enabled) {
				_GuiCamera.enabled = false;
			}else {
				_GuiCamera.enabled = true;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.M)) {
			if (Screen.showCursor) {
				Screen.showCursor = false;
			}else {
				Screen.showCursor = true;
			}
		}
		
		// Every step below runs only while the cinematic camera is active.
		if (!m_EnableCinematic) return;
		
		if (_Targets.Length < 1) {
			Debug.LogError("Kogo mam obserwować, Milordzie?");
			return;
		}

		foreach (TargetAndKey target in _Targets) {
			if(Input.GetKeyDown(target._Key)) {
				
				m_CurrentTarget = target._Target;
				
				// While rotation is locked, the first dummy stays unparented, so a new target is
				// followed by position only. The pan offset is reset either way.
				if (!m_LockRotation) {
					_Dummies[0].parent = m_CurrentTarget;
				}
				
				m_vDummyTranslation = Vector3.zero;
			}
		}
		
		//Enable / Disable rotation locks.
		if(Input.GetKeyDown(KeyCode.Space)) {
			
			m_vDummyTranslation = Vector3.zero;
			
			if(m_LockRotation) {//zablokowany, zmień na niezablokowany.
				
				m_LockRotation = false;
				_Dummies[0].parent = m_CurrentTarget;
				
			}else {//niezablokowany, zmień na zablokowany.
				m_LockRotation = true;
				// Once unparented, the first dummy no longer turns with the target, and the locked
				// branch below moves it toward the target's world position.
				_Dummies[0].parent = null;
			}
		}				
		
		// --- OrbitCamera ---	
		if(Input.GetMouseButtonDown(0)) {
			// Recording the press position stops the first drag frame from jumping by however far
			// the mouse moved while the button was up.
			m_LastMouse = Input.mousePosition;
		}

		// If no locks, we should determine position of the first dummy 
		// by soothless lerping towards current target position.
		// In case of lock, first dummy should be attached to current target.
		
		if(!m_LockRotation) {
			// The smoothing factor is applied per frame: with 0.9, each frame closes 90 percent of
			// the remaining gap.
			_Dummies[0].localPosition = Vector3.Lerp(_Dummies[0].localPosition, Vector3.zero, _PositionSmoothingSpeed);
			if(Input.GetMouseButton(0)) {
				// Horizontal drag accumulates into a target yaw that is eased in below, while
				// vertical drag pitches the second dummy directly.
				m_vDummyRotationY           += _OrbitSensitivity * (Input.mousePosition.x - m_LastMouse.x);
				_Dummies[1].Rotate(new Vector3(-_OrbitSensitivity * (Input.mousePosition.y - m_LastMouse.y), 0.0f, 0.0f));
				m_LastMouse = Input.mousePosition;
			}
		}else {
			_Dummies[0].position = Vector3.Lerp(_Dummies[0].position, m_CurrentTarget.position, _PositionSmoothingSpeed);
			if(Input.GetMouseButton(0)) {
				m_vDummyRotationY		    += _OrbitSensitivity * (Input.mousePosition.x - m_LastMouse.x);
				_Dummies[1].Rotate(new Vector3(-_OrbitSensitivity * (Input.mousePosition.y - m_LastMouse.y), 0.0f, 0.0f));
				m_LastMouse = Input.mousePosition;
			}
		}

		// Pans camera.
		m_vDummyTranslation += _PanSensitivity * new Vector3(Input.GetAxis("HorizontalWSAD"), 0.0f, Input.GetAxis("VerticalWSAD"));
		// Pan input accumulates without limit, and the second dummy eases toward that local
		// offset.
		_Dummies[1].localPosition = Vector3.Lerp(_Dummies[1].localPosition, m_vDummyTranslation, _PositionSmoothingSpeed);
		
		// Rotate dummies.
		float dummyLerp = Mathf.LerpAngle(_Dummies[0].localEulerAngles.y, m_vDummyRotationY, _RotationSmoothingSpeed);
		// LerpAngle takes the short way around, so a move from 350 to 10 degrees passes through 0
		// rather than 180.
		_Dummies[0].localEulerAngles = Vector3.up * dummyLerp;
		
		// Zoom
		m_fCameraPositionTarget -= Input.GetAxis("Mouse ScrollWheel") * _ZoomSensitivity;
		// Scrolling forward lowers the fraction, and the clamp keeps the camera between the pivot
		// and the maximum distance.
		m_fCameraPositionTarget = Mathf.Clamp(m_fCameraPositionTarget, 0.0f, 1.0f);
		m_CoCameraTransform.localPosition = Vector3.Lerp(m_CoCameraTransform.localPosition, Vector3.forward * (m_fCameraPositionTarget * _MaxCameraDistance), _ZoomSmoothingSpeed);
	}
}
