/// <summary>
/// How the player trims the sail: a horizontal or a vertical slider.
/// </summary>
public enum SpeedControlMode
{
	SailHorizontal,
	SailVertical
}
