using UnityEngine;

/// <summary>
/// Values the game keeps between runs, stored through PlayerPrefs.
/// </summary>
public static class SecurePrefs
{
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
}
