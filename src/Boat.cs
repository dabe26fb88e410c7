using UnityEngine;

/// <summary>
/// The player's boat: the boat chosen in the menu, whose percentages scale the figures of a 100%
/// boat. When the sail is not the player's (the hired sailor, or the tutorial's steering lesson),
/// the sheet is trimmed at (75 + the Sails skill) percent of the best.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/Boat")]
public class Boat : SailboatBoat
{
	public float FullSpeed = 20f;
	public float FullAcceleration = 4f;
	public float FullTurnRate = 100f;
	
	private float m_fSailorTrim;
	
	void Awake()
	{
		SailboatBoatSettings boats = SailboatBoatSettings.Instance;
		SailboatBoatInfo info = boats.GetMenuBoat(boats.GetMenuBoatNo(SailboatPrefs.PlayerBoatName));
		MaxSpeed = FullSpeed * info.Speed / 100f;
		Acceleration = FullAcceleration * info.Acceleration / 100f;
		TurnRate = FullTurnRate * info.Steering / 100f;
		m_fSailorTrim = (75 + GlobalGameData.Get().GetSkill(Skill.Sails).Value) / 100f;
	}
	
	protected override void FixedUpdate()
	{
		if (!GlobalGameData.Get().ModeInfo.SailEnabled) Sail = BestSail * m_fSailorTrim;
		base.FixedUpdate();
	}
}
