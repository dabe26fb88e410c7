using System.Collections;
using UnityEngine;

/// <summary>
/// The base of a scene's GUI: its dialogs and controls, closing them all and the pause menu.
/// </summary>
public class GUIBase : MonoBehaviour
{
	protected static GUIBase s_Instance;
	
	public virtual void Awake()
	{
		s_Instance = this;
	}
	
	public virtual IEnumerable GetDialogs()
	{
		yield break;
	}
	
	public virtual IEnumerable GetControls()
	{
		yield break;
	}
	
	public IEnumerable GetDialogsAndControls()
	{
		foreach (object dialog in GetDialogs()) yield return dialog;
		foreach (object control in GetControls()) yield return control;
	}
	
	public virtual void CloseAll()
	{
		foreach (GUIDialog3DScript dialog in GetDialogs())
		{
			if (dialog) dialog.Close();
		}
	}
	
	/// <summary>
	/// Pauses the game until a button of the pause dialog is clicked.
	/// </summary>
	public virtual IEnumerator GetPauseState(GUIDialog3DScript pauseDialog)
	{
		GlobalGameData.Get().Pause = true;
		pauseDialog.Show();
		while (pauseDialog.PressedButton == null) yield return null;
		pauseDialog.Close();
		GlobalGameData.Get().Pause = false;
	}
	
	/// <summary>
	/// Leaves the race: every dialog is closed.
	/// </summary>
	public void EvExitGame()
	{
		CloseAll();
	}
}
