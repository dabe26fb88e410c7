/// <summary>
/// How the player steers; the wheel is the only control.
/// </summary>
public enum SteerControlMode
{
	Wheel
}
