/// <summary>
/// While false, the GUI ignores presses and clicks.
/// </summary>
public static class PlatformInput
{
	public static bool IsEnabled = true;
}
