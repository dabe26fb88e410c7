using UnityEngine;

/// <summary>
/// Trims the sail from a slider: the slider's scroll from 0 to Travel sets the sheet from 0 to 1.
/// While Shakes is set, the slider trembles when the boat is in the dead angle.
/// </summary>
[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSailCasual")]
public class SailboatSailCasual : SailboatBoatController
{
	public KineticScroll Slider;
	/// <summary>
	/// The slider's scroll from sail in to sail out.
	/// </summary>
	public float Travel = 1f;
	public float ShakeAmplitude = 0.02f;
	
	private bool m_bShakes = true;
	private Vector3 m_SliderPosition;
	
	public bool Shakes
	{
		get { return m_bShakes; }
		set { m_bShakes = value; }
	}
	
	public override void Start()
	{
		base.Start();
		Slider.MaxScroll = Travel;
		m_SliderPosition = Slider.transform.localPosition;
	}
	
	public override bool Enabled
	{
		get { return base.Enabled; }
		set
		{
			Slider.enabled = value;
			base.Enabled = value;
		}
	}
	
	public override void Control(SailboatBoat boat, float timeDelta)
	{
		boat.Sail = Slider.CurrentScroll / Travel;
		Slider.transform.localPosition = m_SliderPosition + (m_bShakes && boat.IsInDeadAngle ? Random.insideUnitSphere * ShakeAmplitude : Vector3.zero);
	}
}
