using UnityEngine;

/// <summary>
/// The race's game panel: the clock and the controllers of the speed and steer modes chosen in the
/// options. The hired sailor takes the sail, and its controller is hidden. The level's finish stops
/// the clock on the race time.
/// </summary>
[AddComponentMenu("Scripts/GUI/GamePanel/SailboatPanel")]
public class SailboatPanel : SailboatGamePanel
{
	public SailboatBoatController SailHorizontalController;
	public SailboatBoatController SailVerticalController;
	public SailboatBoatController WheelController;
	
	private SailboatBoatController m_SpeedController;
	private SailboatBoatController m_SteerController;
	
	/// <summary>
	/// Shows the slider of the mode and hides the other.
	/// </summary>
	public SpeedControlMode SpeedMode
	{
		set
		{
			bool horizontal = value == SpeedControlMode.SailHorizontal;
			SailHorizontalController.gameObject.SetActiveRecursively(horizontal);
			SailVerticalController.gameObject.SetActiveRecursively(!horizontal);
			m_SpeedController = horizontal ? SailHorizontalController : SailVerticalController;
		}
	}
	
	public SteerControlMode SteerMode
	{
		set { m_SteerController = WheelController; }
	}
	
	public SailboatBoatController SpeedController
	{
		get { return m_SpeedController; }
	}
	
	public SailboatBoatController SteerController
	{
		get { return m_SteerController; }
	}
	
	public bool Visible
	{
		set { gameObject.SetActiveRecursively(value); }
	}
	
	public override void Awake()
	{
		base.Awake();
		SpeedMode = SailboatPrefs.SpeedControlMode;
		SteerMode = SailboatPrefs.SteerControlMode;
		if (SailboatPrefs.ForcedAutoSail)
		{
			m_Data.ModeInfo.SailEnabled = false;
			m_SpeedController.gameObject.SetActiveRecursively(false);
		}
	}
	
	public override void Start()
	{
		base.Start();
		if (m_Level != null) m_Level.EventFinished += EvLevelFinished;
	}
	
	private void EvLevelFinished(float time)
	{
		EvGameFinished(time, m_LevelInfo);
	}
	
	protected override void Refresh(float deltaTime)
	{
	}
}
