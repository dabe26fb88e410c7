/*
 * Turns an indicator each frame so it points from the player's boat toward the level's current
 * checkpoint. Start caches the boat, the animation component on the assigned renderer, and this
 * object's transform. Update reads SailboatLevel.Current and, only when both a level and a current
 * checkpoint exist, rotates the indicator relative to the boat's heading. A second routine places
 * the indicator on a screen edge chosen by the direction's quadrant.
 */
using UnityEngine;

[AddComponentMenu ("Scripts/GUI/GUISailboatDirectionNotifier") ]
public class GUISailboatDirectionNotifier : MonoBehaviour
{
	#region Fields
	
	/*******************************************************************/
	
	public float _CompassReactionSpeed = 0.1f;
	
	public float Width;
	public float Height;
	public Renderer Renderer;
	public bool ScreenSpace;
	
	private Transform m_Boat;
	private GUICtrlAnim m_Anim;
	private Transform m_Transform;
		
	/*******************************************************************/

	#endregion
	
	private void Start () 
	{
		// A Boat must exist when Start runs; otherwise the null result throws when its transform
		// is read.
		m_Boat = ( ( Boat ) FindObjectOfType( typeof( Boat ) ) ).transform;
		m_Anim = Renderer.GetComponent<GUICtrlAnim>();
		m_Transform = transform;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		var level = SailboatLevel.Current;
		if ( level != null )
		{
			var checkpoint = level.CurrentCheckpoint;
			if ( checkpoint != null )
			{
				OnSceneSpace( checkpoint );
			}
		}
	}
	
	private void OnSceneSpace( SailboatBouyCheckpoint checkpoint )
	{
		Vector3 direction = checkpoint.transform.position - m_Boat.position;
		
		// Yaw of the turn from the boat's heading to the buoy, in 0..360; a buoy level with the
		// boat and directly to its right gives 90.
		float angle = Quaternion.FromToRotation( m_Boat.forward, direction ).eulerAngles.y;
		
		// X stays at 90 so the indicator lies flat, and LerpAngle takes the shorter way, so going
		// from 350 to 10 passes through 0 rather than 180.
		m_Transform.localEulerAngles = new Vector3( 90f, Mathf.LerpAngle( m_Transform.localEulerAngles.y, angle, _CompassReactionSpeed ), 0f );
	}
	
	private void OnScreenSpace( SailboatBouyCheckpoint checkpoint )
	{
		Vector3 direction = checkpoint.transform.position - m_Boat.position;
		Vector3 forward = Camera.mainCamera.transform.forward;
		forward.y = 0f;
		
		Quaternion directionRotation = Quaternion.FromToRotation( forward, direction );

		Vector3 rotation, position;
		rotation = new Vector3();
		position = new Vector3();
		
		float width = Screen.width;
		float height = Screen.height;
		float angle = directionRotation.eulerAngles.y;
		
		// The yaw is split into four 90-degree sectors centred on up, right, down and left; in the
		// up sector, angles from 315 are shifted negative so it runs from -45 to 45.
		if ( angle < 45 || angle >= 315 ) //up
		{
			if ( angle >= 315 ) angle -= 360;
			
			position.y = height / 2;
			// At 30 degrees x is width / 3; at -45 it is -width / 2, the left edge of a centred
			// area.
			position.x = ( angle / 90 ) * width;
		}
		else if ( angle < 135 ) //right
		{
			rotation = new Vector3( 0, 0, 90 );
			position.x = width / 2;
			// Across the right sector y falls from height / 2 at 45 degrees to -height / 2 at 135,
			// sweeping from top to bottom.
			position.y = -( ( angle - 90 ) / 90 ) * height;
		}
		else if ( angle < 225 ) //down
		{
			rotation = new Vector3( 0, 0, 180 );
			position.y = -height / 2;
			position.x = -( ( angle - 180 ) / 90 ) * width;
		}
		else if ( angle < 315 ) //left
		{
			rotation = new Vector3( 0, 0, 270 );
			position.x = -width / 2;
			position.y = ( ( angle - 270 ) / 90 ) * height;
		}
		
		// Both values are local to the parent, in screen pixels measured from its centre.
		transform.localPosition = position;
		transform.localEulerAngles = rotation;
	}
}
