using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the main menu: builds the scene, runs frames at 60 fps and takes
/// one input line at a time. A button's name or path is clicked through the camera, a key name
/// (Escape, Return, ...) is pressed, any other text is typed; a second of frames follows each line.
/// </summary>
public static class Program
{
	const float Frame = 1f / 60f;

	public static int Main()
	{
		MainMenuCameraScript menu = MenuScene.Build();
		Run(3f);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Collider button = Find(line, menu.camera);
			KeyCode key;
			if (button != null)
			{
				Input.SetMousePosition(menu.camera.WorldToScreenPoint(button.transform.position));
				Input.SetMouseButton(0, true);
				Step();
				Input.SetMouseButton(0, false);
			}
			else if (char.IsLetter(line[0]) && Enum.TryParse(line, out key) && Enum.IsDefined(typeof(KeyCode), key))
			{
				Input.PressKey(key);
				Step();
				Input.ReleaseKey(key);
			}
			else Input.Type(line);
			Run(1f);
			Console.WriteLine("> " + line + ": camera " + Where(menu));
		}
		return 0;
	}

	static void Run(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++) Step();
	}

	/// <summary>
	/// One frame; a script's exception is printed and the frames go on.
	/// </summary>
	static void Step()
	{
		try { Engine.Step(Frame); }
		catch (Exception e) { Console.WriteLine("Exception: " + e.Message); }
	}

	/// <summary>
	/// The active collider of that name, or whose path ends with it; the one nearest the middle of
	/// the screen when several are.
	/// </summary>
	static Collider Find(string name, Camera camera)
	{
		Collider found = null;
		float best = float.MaxValue;
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
		{
			string path = c.name;
			for (Transform t = c.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			if (c.name != name && !path.EndsWith("/" + name)) continue;
			Vector3 p = camera.WorldToScreenPoint(c.transform.position);
			float d = p.z > 0 ? Vector3.Distance(new Vector3(p.x, p.y), new Vector3(Screen.width / 2, Screen.height / 2)) : 1e9f;
			if (d < best) { best = d; found = c; }
		}
		return found;
	}

	/// <summary>
	/// The dialog whose view, the end of its path, is nearest the camera, and the camera's position.
	/// </summary>
	static string Where(MainMenuCameraScript m)
	{
		RNS[] paths = { m.PathToMain, m.PathToSelectMode, m.PathToSelectLevel, m.PathToSelectBoat, m.PathToHelp, m.PathToAbout, m._PathToNews };
		string[] names = { "Main", "Mode", "Level", "SelectBoat", "Help", "About", "News" };
		Vector3 at = m.transform.position;
		int near = 0;
		for (int i = 1; i < paths.Length; i++)
			if (Vector3.Distance(at, paths[i].GetPosition(1)) < Vector3.Distance(at, paths[near].GetPosition(1))) near = i;
		float off = Vector3.Distance(at, paths[near].GetPosition(1));
		return (off < 0.5f ? "on " : off.ToString("0.0") + " from ") + names[near] + " (end of " + paths[near].name + ") at " + at;
	}
}
