/*
 * Base for boat controllers: Awake caches the game data and the scene's boat, and each Update
 * passes that boat and the frame time to the subclass's Control.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatBoatController")]
public abstract class SailboatBoatController : MonoBehaviour
{
    [NullIsOK]
    public GUICtrlRotate Ctrl;
	
	protected GlobalGameData m_Data;
	
	private SailboatBoat m_Boat;
	
	void Awake()
	{
		m_Data = GlobalGameData.Instance;	
		m_Boat = ( Boat ) Util.FindObjectOfType( typeof ( Boat ) );
	}
	
	public virtual void Start()
	{
		if ( Ctrl != null ) Ctrl.RefreshPosition();
	}
	
	void Update()
	{
		Control(m_Boat,Time.deltaTime);
	}
	
	/// <summary>
	/// Setting Enabled switches the optional rotate control together with this component; Ctrl may
	/// be null.
	/// </summary>
	public virtual bool Enabled 
	{
		get { return enabled; }
		set 
		{
			if ( Ctrl != null ) Ctrl.enabled = value;
			enabled = value;
		}
	}
	
	public abstract void Control(SailboatBoat boat,  float timeDelta);
}
