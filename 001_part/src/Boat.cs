using UnityEngine;

/// <summary>
/// The player's boat.
/// </summary>
[AddComponentMenu("Scripts/Sailboat/Boat")]
public class Boat : SailboatBoat
{
}
