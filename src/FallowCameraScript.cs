/*
 * Keeps the camera behind and above the LookAt target, easing height, yaw and field of view toward
 * their goals in LateUpdate. LookAtRect retargets the camera at a helper placed over a ground
 * rectangle, with a height chosen to fit that rectangle. SmoothLookAt blends once, over one
 * second, from the current pose into the follow pose. CameraUP triggers temporarily raise the
 * camera by up to 30 units.
 */
using UnityEngine;

[AddComponentMenu("Camera/Fallow")]
[RequireComponent(typeof(Camera))]
public class FallowCameraScript : MonoBehaviour
{
	public Transform LookAt;
	public float TargetFOV = 35.0f;
	public float Height;
	public float Distance;
	public float RotationDamping = 1.0f;
	public float HeightDamping = 1.0f;
	public float FOVDamping = 2.0f;
	public bool SmoothLookAt;
	public bool RotateWithTarget;
	public bool EnableBoundingRect;
	
	public Transform LookAtHelper;
	
	
	private Transform m_Transform;
	private float m_fStartAngle;
	private float m_fFovX;
	private  Camera m_Camera;

	private float height_org;
	private float extra_height;
	private float extra_weight;
	private float extra_height_timer;
	

	/// <summary>
	/// This method changes the Height of the camera to match the specifed
	/// Rectangular being the ground. 
	/// </summary>
	public void LookAtRect(Rect rect, float fY) 
	{
		// These are the half extents of the rectangle, and the larger of half-width and
		// half-height times aspect is fitted. For example, a 40 by 20 rectangle at aspect 1.5
		// keeps 20, and with m_fFovX at 40 degrees the height becomes 20 / tan 40° ≈ 23.8.
		float fWidth = rect.width / 2;
		float fHeight = rect.height / 2;
		
		// It's arguable whether width or height should count here, maybe should use
		// diagonal. Probably actually needs to take account of the actual fovs.
		// Really it should be the reverse of the actual algorithm the renderer
		// uses to decide which objects to render.
		
		// Do a dirty approximation
		if(fHeight * camera.aspect > fWidth) {
			fWidth = fHeight * camera.aspect;
			print (fWidth);
		}
		// Work out the height
		Height = height_org = fWidth / Mathf.Tan(m_fFovX * Mathf.Deg2Rad);
		
		// The helper sits at the rectangle's center on the ground plane with no rotation, so
		// RotateWithTarget would give a yaw of 0.
		LookAtHelper.position		= new Vector3((rect.xMin + rect.xMax) / 2, 
												 0, 
												 (rect.yMin + rect.yMax) / 2);
		LookAtHelper.rotation 		= Quaternion.Euler(0, 0, 0);
		LookAt						= LookAtHelper;
	}
	
	private float fTime = 0.0f;
	private Quaternion startRot;
	private Vector3 startPos;
	void OnDisable()
	{
			// Resetting the blend timer makes the next smooth blend record a fresh start pose.
			fTime = 0.0f;
	}
	
	void Awake()
	{
		m_Transform = transform;
		m_fStartAngle = 0.0f;
		// This is stored once from the starting field of view and aspect; LookAtRect keeps using
		// it even after FOV eases toward TargetFOV.
		m_fFovX = camera.fov / camera.aspect;
		m_Camera = camera;
		// The base height from the inspector (or LookAtRect). LateUpdate adds extra_height to it
		// each frame.
		height_org = Height;
	}
	
	void LateUpdate()
	{
		Height = height_org + extra_height;
		
		Transform lookAtTransform = LookAt.transform;
		
		// Without RotateWithTarget, the camera converges on a fixed yaw of 0.
		float wantedAngle = RotateWithTarget ? lookAtTransform.eulerAngles.y : m_fStartAngle;
		float wantedHeight = lookAtTransform.position.y + Height;
		
		float currentHeight = m_Transform.position.y;
		
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, HeightDamping * Time.deltaTime);
		
		if(SmoothLookAt) {
			// A zero timer marks the first frame of a blend, when the start pose is recorded.
			if(fTime == 0.0f) {
				startPos = m_Transform.position;
				startRot = m_Transform.rotation;
			}
			fTime += Time.deltaTime;
			Quaternion currentRotation = Quaternion.Euler(0, wantedAngle, 0);
			m_Transform.position = new Vector3(m_Transform.position.x, currentHeight, m_Transform.position.z);
			Vector3 referencePos = lookAtTransform.position;
			referencePos -= currentRotation * Vector3.forward * Distance;
			referencePos.y = currentHeight;
			// Position and rotation blend from the recorded pose by the elapsed time. After one
			// second the flag clears itself and the damped branch takes over.
			m_Transform.position = Vector3.Lerp(startPos, referencePos, fTime + Time.deltaTime);
			m_Transform.LookAt(lookAtTransform.position, Vector3.up);	
			m_Transform.rotation = Quaternion.Lerp(startRot, m_Transform.rotation, fTime);
			if(fTime >= 1.0f) {
				this.SmoothLookAt = false;
				fTime = 0.0f;
			}
		} else {
			float currentAngle = Mathf.LerpAngle(m_Transform.eulerAngles.y, wantedAngle, RotationDamping * Time.deltaTime);
			Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
			// The camera is placed Distance behind the target along the damped yaw, then its
			// height is replaced by the damped height.
			m_Transform.position = lookAtTransform.position;
			m_Transform.position -= currentRotation * Vector3.forward * Distance;
			m_Transform.position = new Vector3(m_Transform.position.x, currentHeight, m_Transform.position.z);
			m_Transform.LookAt(lookAtTransform.position, Vector3.up);			
		}
  
		if (m_Camera.fov != TargetFOV)
			m_Camera.fov = Mathf.Lerp(m_Camera.fov, TargetFOV, Time.deltaTime * FOVDamping);
		
		// The timer is refilled every frame inside a CameraUP trigger, so the extra height lasts
		// about one second after leaving it. It then eases back to zero by 20 percent per frame.
		if(extra_height_timer > 0.0f) {
			extra_height_timer -= Time.deltaTime;
			extra_height = Mathf.Lerp(extra_height, extra_weight*30.0f, 0.2f);
		} else {
			extra_height = Mathf.Lerp(extra_height, 0.0f, 0.2f);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "CameraUP") {
			extra_height_timer = 1.0f;
			Vector3 pos = transform.position;
			Vector3 evPos = other.transform.position;
			pos.y = 0.0f;
			evPos.y = 0.0f;
			// The weight falls off with horizontal distance to the trigger's center: 10 units
			// gives 0.75 and a goal of 22.5 extra height, while 40 or more gives 0.
			extra_weight = 1.0f -  Mathf.Clamp(Vector3.Distance(pos, evPos), 0.0f, 40.0f) / 40.0f;
		}
	}
	void ShiftCamera(Vector3 shift)
	{
		Vector3 pos = m_Transform.position;
		// The offset is along the camera's own axes and is overwritten by the next LateUpdate.
		m_Transform.position = pos + m_Transform.right * shift.x + m_Transform.up * shift.y + m_Transform.forward * shift.z;
		
	}
}
