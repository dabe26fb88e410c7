using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boats of the menu's boat selector, in page order. Their hulls are blank placeholders.
/// </summary>
public class SailboatBoatSettings
{
	private static SailboatBoatSettings s_Instance;
	
	public GameObject GhostHull;
	
	private List<SailboatBoatInfo> m_Boats = new List<SailboatBoatInfo>();
	
	/// <summary>
	/// Made again when the scene holding the hulls is gone.
	/// </summary>
	public static SailboatBoatSettings Instance
	{
		get
		{
			if (s_Instance == null || !s_Instance.GhostHull) s_Instance = new SailboatBoatSettings();
			return s_Instance;
		}
	}
	
	private SailboatBoatSettings()
	{
		GhostHull = CreateHull("GhostHull");
		m_Boats.Add(new SailboatBoatInfo("Serenity", 0, 40, 50, 60, CreateHull("Hull_Serenity")));
		m_Boats.Add(new SailboatBoatInfo("Dolphin", 300, 55, 60, 50, CreateHull("Hull_Dolphin")));
		m_Boats.Add(new SailboatBoatInfo("Albatross", 800, 65, 75, 55, CreateHull("Hull_Albatross")));
		m_Boats.Add(new SailboatBoatInfo("Hurricane", 1500, 80, 90, 70, CreateHull("Hull_Hurricane")));
	}
	
	private static GameObject CreateHull(string name)
	{
		GameObject hull = new GameObject(name);
		hull.AddComponent<MeshFilter>();
		hull.AddComponent<MeshRenderer>();
		return hull;
	}
	
	public int MenuBoatsNo
	{
		get { return m_Boats.Count; }
	}
	
	public SailboatBoatInfo GetMenuBoat(int index)
	{
		return m_Boats[index];
	}
	
	/// <summary>
	/// The page of the named boat; 0 for an unknown name.
	/// </summary>
	public int GetMenuBoatNo(string name)
	{
		return Mathf.Max(0, m_Boats.FindIndex(delegate(SailboatBoatInfo boat) { return boat.Name == name; }));
	}
	
	public IEnumerable<SailboatBoatInfo> GetMenuBoats()
	{
		return m_Boats;
	}
}
