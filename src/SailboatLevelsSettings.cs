/// <summary>
/// The game modes and their levels.
/// </summary>
public class SailboatLevelsSettings
{
	private static SailboatLevelsSettings s_Instance;
	
	public SailboatModeInfo Captain;
	public SailboatModeInfo Steerman;
	public SailboatModeInfo NewMode;
	public SailboatModeInfo Tutorial;
	
	public static SailboatLevelsSettings Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new SailboatLevelsSettings();
				s_Instance.Restore();
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Builds the modes again; their points are read from prefs.
	/// </summary>
	public void Restore()
	{
		Captain = new SailboatModeInfo(GameMode.Default, "Captain", 0, "Porto Rock:PortoRock_01", "Lighthouse:PortoRock_02", "Harbour:PortoRock_03", "Reef:PortoRock_04", "Open Sea:PortoRock_05");
		Steerman = new SailboatModeInfo(GameMode.Steerman, "Steerman", 6, "Lost World:LostWorld_01", "Canyon:LostWorld_02", "Lagoon:LostWorld_03");
		NewMode = new SailboatModeInfo(GameMode.NewMode, "Yachtsman", 12, "Regatta:Yachtsman_01", "Storm:Yachtsman_02");
		Tutorial = new SailboatModeInfo(GameMode.Tutorial, "Training", 0, "Sailing:Tutorial_01", "Steering:Tutorial_02");
	}
	
	public SailboatModeInfo this[GameMode mode]
	{
		get
		{
			switch (mode)
			{
				case GameMode.Default: return Captain;
				case GameMode.Steerman: return Steerman;
				case GameMode.NewMode: return NewMode;
				case GameMode.Tutorial: return Tutorial;
			}
			return null;
		}
	}
	
	/// <summary>
	/// The points collected in every mode but the tutorial.
	/// </summary>
	public int CollectedPoints
	{
		get { return Captain.CollectedPoints + Steerman.CollectedPoints + NewMode.CollectedPoints; }
	}
}
