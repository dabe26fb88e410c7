using UnityEngine;

/// <summary>
/// A skill's upgrade in percent, kept in PlayerPrefs.
/// </summary>
public class PlayerSkill
{
	private Skill m_eSkill;
	
	public PlayerSkill(Skill skill)
	{
		m_eSkill = skill;
	}
	
	public int Value
	{
		get { return PlayerPrefs.GetInt("Skill_" + m_eSkill, 0); }
	}
}
