using System.Collections;
using UnityEngine;

/// <summary>
/// The desktop keyboard: typed text is taken up to a length until Return.
/// </summary>
public class PlatformKeyboard
{
	private static PlatformKeyboard s_Instance = new PlatformKeyboard();
	
	private string m_strInput = string.Empty;
	
	public static PlatformKeyboard Instance
	{
		get { return s_Instance; }
	}
	
	public string InputString
	{
		get { return m_strInput; }
	}
	
	/// <summary>
	/// Starts from text and ends on Return; backspace deletes the last character.
	/// </summary>
	public static IEnumerator GetInput(string text, int maxLength)
	{
		s_Instance.m_strInput = text;
		while (true)
		{
			yield return null;
			foreach (char c in Input.inputString)
			{
				if (c == '\n' || c == '\r') yield break;
				if (c == '\b')
				{
					if (s_Instance.m_strInput.Length > 0) s_Instance.m_strInput = s_Instance.m_strInput.Substring(0, s_Instance.m_strInput.Length - 1);
				}
				else if (s_Instance.m_strInput.Length < maxLength)
				{
					s_Instance.m_strInput += c;
				}
			}
			if (Input.GetKeyDown(KeyCode.Return)) yield break;
		}
	}
}
