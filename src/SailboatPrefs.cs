/*
 * Reads and writes each setting through PlayerPrefs under a key that matches its property's name,
 * so a value never saved comes back as the default given in the getter. Booleans pass through
 * GetBool and SetBool as the ints 1 and 0, enums are stored as their int values, and strings fall
 * back to the empty string. Each setter writes to PlayerPrefs at once, and nothing here calls
 * PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// The player's settings and progress, stored through PlayerPrefs. Sound, compass and minimap are
/// on by default, and the hire-sailor popup is shown once in the menu.
/// </summary>
public static class SailboatPrefs
{
	/// <summary>
	/// The PlayerName setter does not shorten names to this length.
	/// </summary>
	public const int PLAYER_NAME_LENGTH = 12;
	
	static bool GetBool(string key, bool defaultValue)
	{
		// The default is turned into 1 or 0 before the lookup, so a missing key returns
		// defaultValue. Any stored int other than 0 reads as true, so a stored 2 also gives true.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}
	
	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	public static bool BanditAchievementUnlocked
	{
		get { return GetBool("BanditAchievementUnlocked", false); }
		set { SetBool("BanditAchievementUnlocked", value); }
	}
	
	public static bool TouristAchievementUnlocked
	{
		get { return GetBool("TouristAchievementUnlocked", false); }
		set { SetBool("TouristAchievementUnlocked", value); }
	}
	
	public static bool ForcedAutoSail
	{
		get { return GetBool("ForcedAutoSail", false); }
		set { SetBool("ForcedAutoSail", value); }
	}
	
	public static bool SoundEnabled
	{
		get { return GetBool("SoundEnabled", true); }
		set { SetBool("SoundEnabled", value); }
	}
	
	public static bool CompasEnabled
	{
		get { return GetBool("CompasEnabled", true); }
		set { SetBool("CompasEnabled", value); }
	}
	
	public static bool ShowMiniMap
	{
		get { return GetBool("ShowMiniMap", true); }
		set { SetBool("ShowMiniMap", value); }
	}
	
	public static bool PlayerNameEntered
	{
		get { return GetBool("PlayerNameEntered", false); }
		set { SetBool("PlayerNameEntered", value); }
	}
	
	public static bool MainMenuBtnTutorialPressed
	{
		get { return GetBool("MainMenuBtnTutorialPressed", false); }
		set { SetBool("MainMenuBtnTutorialPressed", value); }
	}
	
	public static bool ShowHireSailorDialogInMenu
	{
		get { return GetBool("ShowHireSailorDialogInMenu", true); }
		set { SetBool("ShowHireSailorDialogInMenu", value); }
	}
	
	public static SpeedControlMode SpeedControlMode
	{
		// A missing key reads as 0, the SailHorizontal member. The cast keeps any stored int,
		// including one that matches no named member.
		get { return (SpeedControlMode)PlayerPrefs.GetInt("SpeedControlMode", 0); }
		set { PlayerPrefs.SetInt("SpeedControlMode", (int)value); }
	}
	
	public static SteerControlMode SteerControlMode
	{
		// This property has no setter, and a missing key reads as 0, the Wheel member.
		get { return (SteerControlMode)PlayerPrefs.GetInt("SteerControlMode", 0); }
	}
	
	public static GameMode GameMode
	{
		// A missing key reads as 0, cast to the first GameMode value.
		get { return (GameMode)PlayerPrefs.GetInt("GameMode", 0); }
		set { PlayerPrefs.SetInt("GameMode", (int)value); }
	}
	
	public static MainMenuCameraScript.Dialog MainMenuDialog
	{
		get { return (MainMenuCameraScript.Dialog)PlayerPrefs.GetInt("MainMenuDialog", 0); }
		set { PlayerPrefs.SetInt("MainMenuDialog", (int)value); }
	}
	
	public static string PlayerBoatName
	{
		get { return PlayerPrefs.GetString("PlayerBoatName", string.Empty); }
		set { PlayerPrefs.SetString("PlayerBoatName", value); }
	}
	
	public static string PlayerName
	{
		get { return PlayerPrefs.GetString("PlayerName", string.Empty); }
		set { PlayerPrefs.SetString("PlayerName", value); }
	}
	
	/// <summary>
	/// The level last loaded in the current game mode.
	/// </summary>
	public static int Level
	{
		// A missing key reads as level 0.
		get { return PlayerPrefs.GetInt("Level", 0); }
		set { PlayerPrefs.SetInt("Level", value); }
	}
	
	public static int PlayerXP
	{
		get { return PlayerPrefs.GetInt("PlayerXP", 0); }
	}
	
	public static int SelectBoatDialogPageNumber
	{
		get { return PlayerPrefs.GetInt("SelectBoatDialogPageNumber", 0); }
	}
	
	/// <summary>
	/// The mode's state saved before a level loads; null when none is stored.
	/// </summary>
	public static SailboatModeInfo.Description ModeSnapshot
	{
		// With no stored value, Parse receives the empty string.
		get { return SailboatModeInfo.Description.Parse(PlayerPrefs.GetString("ModeSnapshot", string.Empty)); }
		// A null value is written as the empty string, so the key still exists after this but
		// holds no text.
		set { PlayerPrefs.SetString("ModeSnapshot", value != null ? value.ToString() : string.Empty); }
	}
}
