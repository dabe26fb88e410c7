using UnityEngine;

/// <summary>
/// The race's game panel: the clock and the controllers of the chosen speed and steer modes.
/// The level's finish stops the clock on the race time.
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
