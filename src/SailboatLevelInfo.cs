using UnityEngine;

/// <summary>
/// One level of a game mode. The points (0 to 3) won on it are kept in PlayerPrefs; a level is
/// available when it is the first of its mode or points were won on the one before it.
/// </summary>
public class SailboatLevelInfo
{
	public string Name;
	public string SceneName;
	public RaceMode RaceMode;
	public int LevelNo;
	public GameMode Mode;
	
	public const int MaxPoints = 3;
	
	public SailboatLevelInfo(GameMode mode, int levelNo, string name, string sceneName, RaceMode raceMode)
	{
		Mode = mode;
		LevelNo = levelNo;
		Name = name;
		SceneName = sceneName;
		RaceMode = raceMode;
	}
	
	private static string PointsKey(GameMode mode, int levelNo)
	{
		return "Points_" + mode + "_" + levelNo;
	}
	
	public int Points
	{
		get { return PlayerPrefs.GetInt(PointsKey(Mode, LevelNo), 0); }
		set { PlayerPrefs.SetInt(PointsKey(Mode, LevelNo), value); }
	}
	
	public bool IsAvailable
	{
		get { return LevelNo == 0 || PlayerPrefs.GetInt(PointsKey(Mode, LevelNo - 1), 0) > 0; }
	}
	
	public Description GetDescription()
	{
		Description description = new Description();
		description.Name = Name;
		description.IsAvailable = IsAvailable;
		description.Points = Points;
		return description;
	}
	
	/// <summary>
	/// What a level button shows.
	/// </summary>
	public class Description
	{
		public string Name;
		public bool IsAvailable;
		public int Points;
		
		/// <summary>
		/// True when the button must change to go from one description to the other.
		/// </summary>
		public static bool RequiresUpdate(Description from, Description to)
		{
			return from.IsAvailable != to.IsAvailable || from.Points != to.Points;
		}
		
		public override string ToString()
		{
			return Name + "," + (IsAvailable ? 1 : 0) + "," + Points;
		}
		
		public static Description Parse(string text)
		{
			string[] parts = text.Split(',');
			Description description = new Description();
			description.Name = parts[0];
			description.IsAvailable = parts[1] == "1";
			description.Points = int.Parse(parts[2]);
			return description;
		}
	}
}
