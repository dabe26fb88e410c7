using System.Collections;
using UnityEngine;

/// <summary>
/// Reports achievements and scores to Game Center through the engine's Social API. The full
/// game reports under its own ids.
/// </summary>
public static class SailboatAchivements
{
	public static bool IsPRO;
	
	private static string Prefix
	{
		get { return IsPRO ? "sailboat.pro." : "sailboat."; }
	}
	
	public static void OnHelpClicked()
	{
		Social.ReportProgress(Prefix + "help", 100.0, delegate(bool success) { });
	}
	
	public static void OnMoreGamesClicked()
	{
		Social.ReportProgress(Prefix + "moregames", 100.0, delegate(bool success) { });
	}
	
	/// <summary>
	/// Submits the player's XP and collected points once the player is signed in.
	/// </summary>
	public static IEnumerator GetSubmitScoresCoroutine()
	{
		bool done = false;
		Social.localUser.Authenticate(delegate(bool success) { done = true; });
		while (!done) yield return null;
		
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(SailboatPrefs.PlayerXP, Prefix + "xp", delegate(bool success) { });
			Social.ReportScore(SailboatLevelsSettings.Instance.CollectedPoints, Prefix + "points", delegate(bool success) { });
		}
	}
}
