using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the main menu scene, and the scene of each level the game loads,
/// runs frames at 60 fps and takes one input line at a time. A button's name or path is clicked
/// through the camera, a key name (Escape, Return, ...) is pressed, "drag NAME DX DY" drags a control
/// by DX, DY pixels, "wait N" runs N seconds, any other text is typed; a second of frames follows
/// each line but wait's.
/// </summary>
public static class Program
{
	const float Frame = 1f / 60f;

	/// <summary>The menu, while it is the scene.</summary>
	public static MainMenuCameraScript Menu;
	/// <summary>The level, while it is the scene.</summary>
	public static LevelScene Level;

	public static int Main()
	{
		Load(GlobalGameData.MenuScene);
		Run(3f);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float seconds;
			if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				Run(seconds);
				Console.WriteLine("> " + line + ": " + Status());
				continue;
			}
			Camera camera = Menu != null ? Menu.camera : Level.GUICamera;
			bool drag = words[0] == "drag" && words.Length == 4;
			Collider button = Find(drag ? words[1] : line, camera);
			KeyCode key;
			if (button != null)
			{
				Vector3 at = camera.WorldToScreenPoint(button.transform.position);
				Input.SetMousePosition(at);
				Input.SetMouseButton(0, true);
				Step();
				if (drag)
				{
					Vector3 move = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
					for (int i = 1; i <= 10; i++)
					{
						Input.SetMousePosition(at + move * (i / 10f));
						Step();
					}
				}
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
			Console.WriteLine("> " + line + ": " + Status());
		}
		return 0;
	}

	static void Run(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++) Step();
	}

	/// <summary>
	/// One frame; a script's exception is printed and the frames go on. A level the game loaded in
	/// the frame is loaded after it.
	/// </summary>
	public static void Step()
	{
		try { Engine.Step(Frame); }
		catch (Exception e) { Console.WriteLine("Exception: " + e.Message); }
		string scene = Application.TakeLevelToLoad();
		if (scene != null) Load(scene);
	}

	/// <summary>
	/// Destroys the scene and builds the named one: the menu, a tutorial level or a race level. A name
	/// that no level has keeps the scene.
	/// </summary>
	public static void Load(string scene)
	{
		SailboatLevelInfo level = null;
		foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
		{
			SailboatModeInfo info = SailboatLevelsSettings.Instance[mode];
			for (int i = 0; info != null && i < info.LevelsNo; i++) if (info[i].SceneName == scene) level = info[i];
		}
		if (scene != GlobalGameData.MenuScene && level == null)
		{
			Console.WriteLine("No scene " + scene + ": the scene stays.");
			return;
		}
		Engine.Unload();
		Menu = level == null ? MenuScene.Build() : null;
		Level = level != null ? LevelScene.Build(level.Mode == GameMode.Tutorial) : null;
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
	/// In the menu, where the camera is; in a level, the boat, the clock (the race's time while the
	/// panel is hidden), the next buoy and the open dialogs.
	/// </summary>
	static string Status()
	{
		if (Menu != null) return "camera " + Where(Menu);
		SailboatLevel level = Level.Level;
		Rigidbody body = Level.Boat.rigidbody;
		string clock = Level.Panel.gameObject.activeInHierarchy ? Level.Panel.TextTime.text
			: GlobalGameData.FormatTime(level.StartTime > 0f ? Time.time - level.StartTime : 0f);
		string open = "";
		foreach (GUIDialog3DScript dialog in Level.GUI.GetDialogs()) if (dialog && dialog.gameObject.activeSelf) open += " " + dialog.name;
		return string.Format(CultureInfo.InvariantCulture, "boat at ({0:0.0}, {1:0.0}) speed {2:0.0} heading {3:0}, clock {4}, buoys passed {5}/{6}, open:{7}",
			body.transform.position.x, body.transform.position.z, body.velocity.magnitude, Level.Boat.transform.eulerAngles.y, clock, level.CurrentCheckpointNo, level.CheckpointsCount, open);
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
