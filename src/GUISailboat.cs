/*
 * Collects the race screen's dialogs for the shared GUIBase handling, reports no controls, and on
 * CloseAll also deactivates the whole game panel hierarchy after the base closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/GUI/GUISailboat")]
public class GUISailboat : GUIBase {
	public SailboatPanel PanelGame;
	public GUIDialog3DScript DialogInGame;
	public GUIDialog3DScript DialogPause;
	public GUIDialog3DScript DialogTapToBegin;
	public GUIDialog3DScript DialogTapToBeginDuel;
	public GUIDialog3DScript DialogAccept;
	public GUIDialog3DScript DialogLevelFinished;
	public GUIDialog3DScript DialogCountdown;
	public GUIDialog3DScript DialogHelp;
	public GUIDialog3DScript DialogNextPlayerLevel;
	public GUIDialog3DScript DialogRanking;
	public GUIDialog3DScript DialogMiniMap;
	/// <summary>
	/// Looks up the scene's GUISailboat on first access and caches it in s_Instance, so later calls
	/// skip the scene search.
	/// </summary>
	public static GUISailboat Instance { get {
		if (s_Instance == null) s_Instance = FindObjectOfType(typeof(GUISailboat)) as GUISailboat;
		return (GUISailboat)s_Instance;
	}}
	
	/// <summary>
	/// DialogAccept and DialogHelp are not yielded, so anything that iterates this sequence does
	/// not reach them.
	/// </summary>
	public override IEnumerable GetDialogs()
	{
		yield return DialogInGame;
		yield return DialogPause;
		yield return DialogTapToBegin;
		yield return DialogTapToBeginDuel;
		yield return DialogLevelFinished;
		yield return DialogCountdown;
		yield return DialogNextPlayerLevel;
		yield return DialogRanking;
		yield return DialogMiniMap;
	}
	
	/// <summary>
	/// There are no controls, so this returns an empty sequence.
	/// </summary>
	public override IEnumerable GetControls() {
		yield break;
	}
	
	public override void CloseAll() {
		base.CloseAll();
		// The panel is not among the dialogs, so it is switched off here, after the base closing.
		PanelGame.gameObject.SetActiveRecursively(false);
	}
}
