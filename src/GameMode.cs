/// <summary>
/// Default is the Captain mode and NewMode the Yachtsman levels of the menu.
/// </summary>
public enum GameMode
{
	Default,
	NewMode,
	Steerman,
	Yachtsman,
	Tutorial
}
