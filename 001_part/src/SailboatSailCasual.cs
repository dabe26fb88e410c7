using UnityEngine;

/// <summary>
/// Trims the sail from a slider: the slider's scroll from 0 to MaxScroll sets the sheet from 0
/// to 1. While Shakes is set, the slider trembles when the boat is in the dead angle.
/// </summary>
[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSailCasual")]
public class SailboatSailCasual : SailboatBoatController
{
	public KineticScroll Slider;
	public float ShakeAmplitude = 0.02f;
	
	private bool m_bShakes = true;
	
	public bool Shakes
	{
		get { return m_bShakes; }
		set { m_bShakes = value; }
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
		boat.Sail = Slider.MaxScroll > 0f ? Mathf.Clamp01(Slider.CurrentScroll / Slider.MaxScroll) : 0f;
		if (m_bShakes && boat.IsInDeadAngle) Slider.transform.localPosition = Random.insideUnitSphere * ShakeAmplitude;
	}
}
