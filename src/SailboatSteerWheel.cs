using UnityEngine;

/// <summary>
/// Steers from the wheel: the wheel's turn sets the rudder.
/// </summary>
[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSteerWheel")]
public class SailboatSteerWheel : SailboatBoatController
{
	public override void Control(SailboatBoat boat, float timeDelta)
	{
		boat.Rudder = Ctrl.Value;
	}
}
