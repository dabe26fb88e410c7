using UnityEngine;

/// <summary>
/// A boat of the menu's boat selector. Acceleration, Speed and Steering are percentages.
/// </summary>
public class SailboatBoatInfo
{
	public string Name;
	public int XPRequired;
	public int Acceleration;
	public int Speed;
	public int Steering;
	public GameObject MenuHullPrefab;
	
	public SailboatBoatInfo(string name, int xpRequired, int acceleration, int speed, int steering, GameObject menuHullPrefab)
	{
		Name = name;
		XPRequired = xpRequired;
		Acceleration = acceleration;
		Speed = speed;
		Steering = steering;
		MenuHullPrefab = menuHullPrefab;
	}
}
