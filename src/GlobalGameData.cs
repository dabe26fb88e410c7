using UnityEngine;

/// <summary>
/// The game's state shared by the menu and the levels: the chosen mode and level, the materials
/// of the GUI and the loading of scenes.
/// </summary>
public class GlobalGameData
{
	private static GlobalGameData s_Instance;
	
	public const string MenuScene = "MainMenu";
	
	public Material MaterialTextGreen = CreateMaterial(Color.green);
	public Material MaterialTextWhite = CreateMaterial(Color.white);
	public Material MaterialMedalGold = CreateMaterial(new Color(1f, 0.84f, 0f));
	public Material MaterialMedalUnavailable = CreateMaterial(Color.gray);
	
	/// <summary>
	/// Seconds the boat must stay in the dead angle before the upwind warning shows.
	/// </summary>
	public float SailingUpwindDelay = 3f;
	
	private SailboatModeInfo m_ModeInfo;
	
	public static GlobalGameData Instance
	{
		get
		{
			if (s_Instance == null) s_Instance = new GlobalGameData();
			return s_Instance;
		}
	}
	
	public static GlobalGameData Get()
	{
		return Instance;
	}
	
	private static Material CreateMaterial(Color color)
	{
		Material material = new Material(Shader.Find("GUI/Text Shader"));
		material.color = color;
		return material;
	}
	
	/// <summary>
	/// Minutes, seconds and hundredths, e.g. 83.456 gives "1:23.45".
	/// </summary>
	public static string FormatTime(float time)
	{
		int hundredths = (int)(time * 100f);
		return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
	
	/// <summary>
	/// The mode of SailboatPrefs.GameMode until another is set.
	/// </summary>
	public SailboatModeInfo ModeInfo
	{
		get
		{
			if (m_ModeInfo == null || m_ModeInfo.Mode != SailboatPrefs.GameMode) m_ModeInfo = SailboatLevelsSettings.Instance[SailboatPrefs.GameMode];
			return m_ModeInfo;
		}
		set { m_ModeInfo = value; }
	}
	
	public SailboatLevelInfo LevelInfo
	{
		get { return ModeInfo[SailboatPrefs.Level]; }
	}
	
	/// <summary>
	/// Stops the game's clock while the pause menu is open.
	/// </summary>
	public bool Pause
	{
		set { Time.timeScale = value ? 0f : 1f; }
	}
	
	public PlayerSkill GetSkill(Skill skill)
	{
		return new PlayerSkill(skill);
	}
	
	public void LoadLevel(int level)
	{
		SailboatPrefs.Level = level;
		Application.LoadLevel(LevelInfo.SceneName);
	}
	
	public void LoadMenu(MainMenuCameraScript.Dialog dialog)
	{
		SailboatPrefs.MainMenuDialog = dialog;
		Application.LoadLevel(MenuScene);
	}
	
	/// <summary>
	/// Reads the modes again from the settings.
	/// </summary>
	public void Restore()
	{
		SailboatLevelsSettings.Instance.Restore();
		m_ModeInfo = null;
	}
	
	public void UnlockAchivement(int id)
	{
		Social.ReportProgress(id.ToString(), 100.0, delegate(bool success) { });
	}
}
