using System.Collections.Generic;

/// <summary>
/// A game mode and its levels. It is available once the points collected in all modes reach
/// PointsRequired.
/// </summary>
public class SailboatModeInfo
{
	/// <summary>
	/// Raised with each change of the levels' layout, so an older snapshot is not animated.
	/// </summary>
	public const int Version = 1;
	
	public string FullName;
	public int PointsRequired;
	public bool SailEnabled;
	public bool SteerEnabled;
	
	private GameMode m_eMode;
	private List<SailboatLevelInfo> m_Levels = new List<SailboatLevelInfo>();
	
	public SailboatModeInfo(GameMode mode, string fullName, int pointsRequired, params string[] levels)
	{
		m_eMode = mode;
		FullName = fullName;
		PointsRequired = pointsRequired;
		SailEnabled = SteerEnabled = mode != GameMode.Tutorial;
		// Each level is "Name:Scene"; the tutorial's levels are time attacks.
		for (int i = 0; i < levels.Length; i++)
		{
			string[] parts = levels[i].Split(':');
			m_Levels.Add(new SailboatLevelInfo(mode, i, parts[0], parts[1], mode == GameMode.Tutorial ? RaceMode.TimeAttack : RaceMode.Regatta));
		}
	}
	
	public GameMode Mode
	{
		get { return m_eMode; }
	}
	
	public int LevelsNo
	{
		get { return m_Levels.Count; }
	}
	
	public SailboatLevelInfo this[int index]
	{
		get { return m_Levels[index]; }
	}
	
	public bool IsAvailable
	{
		get { return SailboatLevelsSettings.Instance.CollectedPoints >= PointsRequired; }
	}
	
	public int CollectedPoints
	{
		get
		{
			int points = 0;
			foreach (SailboatLevelInfo level in m_Levels) points += level.Points;
			return points;
		}
	}
	
	public int MaxPoints
	{
		get { return m_Levels.Count * SailboatLevelInfo.MaxPoints; }
	}
	
	public Description GetDecription()
	{
		Description description = new Description();
		description.Version = Version;
		description.FullName = FullName;
		description.Levels = new SailboatLevelInfo.Description[m_Levels.Count];
		for (int i = 0; i < m_Levels.Count; i++) description.Levels[i] = m_Levels[i].GetDescription();
		return description;
	}
	
	/// <summary>
	/// The state of a mode's level list, stored in prefs as "Version;FullName;level;level...".
	/// </summary>
	public class Description
	{
		public int Version;
		public string FullName;
		public SailboatLevelInfo.Description[] Levels;
		
		public override string ToString()
		{
			string text = Version + ";" + FullName;
			foreach (SailboatLevelInfo.Description level in Levels) text += ";" + level;
			return text;
		}
		
		/// <summary>
		/// Null for an empty text.
		/// </summary>
		public static Description Parse(string text)
		{
			if (text == string.Empty) return null;
			string[] parts = text.Split(';');
			Description description = new Description();
			description.Version = int.Parse(parts[0]);
			description.FullName = parts[1];
			description.Levels = new SailboatLevelInfo.Description[parts.Length - 2];
			for (int i = 2; i < parts.Length; i++) description.Levels[i - 2] = SailboatLevelInfo.Description.Parse(parts[i]);
			return description;
		}
	}
}
