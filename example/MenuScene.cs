using UnityEngine;

/// <summary>
/// The main menu scene, built in code as the scene file holds it: the menu camera, a camera path
/// for each dialog, the dialogs with their buttons and labels, the news board, the sound manager
/// and the dialog manager. All of it is built under an inactive root, then woken at once.
/// </summary>
public static class MenuScene
{
	// Where the camera stands to see each dialog, and its yaw there.
	static readonly Vector3 Main = new Vector3(0, 1, 0), Mode = new Vector3(20, 1, 0), Level = new Vector3(40, 1, 0),
		Boat = new Vector3(20, 1, -20), Help = new Vector3(-20, 1, 0), About = new Vector3(-40, 1, 0), News = new Vector3(0, 1, -20);

	public static MainMenuCameraScript Build()
	{
		GameObject root = new GameObject("MainMenu");
		root.SetActive(false);
		Transform r = root.transform;

		GameObject cam = Node("MainCamera", r).gameObject;
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		MainMenuCameraScript m = cam.AddComponent<MainMenuCameraScript>();
		ManagedSound music = cam.AddComponent<ManagedSound>();
		music.SampleName = "MenuMusic";
		music.PlayAfterLoad = true;
		m.ProMode = true;
		m.Speed = 8f;
		m.XFrequency = 0.7f; m.XAmplitude = 0.03f; m.YFrequency = 0.5f; m.YAmplitude = 0.03f; m.YPhaseShift = 1f;
		m.ZRollFrequency = 0.4f; m.ZRollAmplitude = 0.5f;
		m.AboutWaitTime = 0.5f;
		m.StartsToUnlockPro = 10;
		m.URLHomepage = "http://games.example/more";
		m.URLLiteVersion = "http://games.example/lite";

		m.PathToMain = Path("PathToMain", r, new Vector3(0, 5, -12), 0, Main, 0);
		m.PathToSelectMode = Path("PathToSelectMode", r, Main, 0, Mode, 0);
		m.PathToSelectLevel = Path("PathToSelectLevel", r, Mode, 0, Level, 0);
		m.PathToTraining = Path("PathToTraining", r, Mode, 0, Level, 0, -4f);
		m.PathToSelectBoat = Path("PathToSelectBoat", r, Mode, 0, Boat, 180);
		m.PathToHelp = Path("PathToHelp", r, Main, 0, Help, 0);
		m.PathToAbout = Path("PathToAbout", r, Main, 0, About, 0);
		m._PathToNews = Path("PathToNews", r, Main, 0, News, 180);

		// Main: its buttons in the order the script indexes them (1 and 9 are hidden at start).
		m.MainDialog = Dialog("MainDialog", r, Main, 0);
		string[] names = { "1.Play", "8.Flight", "2.Ranking", "3.Help", "4.About", "5.MoreGames", "6.News", "7.Opszyns", "7.PlayersName", "9.Gift" };
		m.MainDialog.CustomButtons = new Collider[names.Length];
		for (int i = 0; i < names.Length; i++)
			m.MainDialog.CustomButtons[i] = Button(names[i], m.MainDialog.transform, i < 5 ? -1.2f : 1.2f, 1.6f - 0.8f * (i % 5));
		Label("7.PlayersName", m.MainDialog.transform, "{0}");
		m._NewsExclamation = Node("#Exclamation", m.MainDialog["6.News"], 0.9f, 0.2f).gameObject;
		m._NewsExclamation.SetActive(false);
		m.m_EnterName = Node("#EnterName", m.MainDialog.transform, 0, 2.4f).gameObject;

		// Mode: the mode buttons on a pane, with their states and labels.
		m.ModeDialog = Dialog("ModeDialog", r, Mode, 0);
		Transform pane = Node("#ScrollPane", m.ModeDialog.transform).transform;
		m.ButtonBoatSelector = ModeButton("ButtonBoatSelector", pane, 1.2f, 1.2f);
		m.ButtonCaptain = ModeButton("ButtonCaptain", pane, -1.2f, 1.2f);
		m.ButtonSteerman = ModeButton("ButtonSteerman", pane, -1.2f, 0.4f);
		m.ButtonAutoSail = Button("ButtonAutoSail", pane, 1.2f, -0.4f);
		Node("#Checked", m.ButtonAutoSail.transform, -0.6f);
		Node("#Unchecked", m.ButtonAutoSail.transform, -0.6f);
		Label("Skill", m.ButtonAutoSail.transform, "");
		Collider help = Button("ButtonHelp", pane, 2.4f, -0.4f, 0.4f);
		m.ButtonYachtman = ModeButton("ButtonYachtman", pane, -1.2f, -0.4f);
		m.ButtonTraining = Button("ButtonTraining", pane, -1.2f, -1.2f);
		m.ModeDialog.CustomButtons = new Collider[] { m.ButtonBoatSelector, m.ButtonCaptain, m.ButtonSteerman, m.ButtonAutoSail, help, m.ButtonYachtman };

		// The hire-sailor popup, in front of the mode dialog.
		m.HireSailorDialog = Dialog("HireSailorDialog", r, Mode, 0, 4f);
		m.HireSailorDialog.gameObject.AddComponent<GUICtrlAnim>();
		Button("YesButton", m.HireSailorDialog.transform, -0.8f, -0.6f, 1f);
		Button("NoButton", m.HireSailorDialog.transform, 0.8f, -0.6f, 1f);

		// Level: level buttons on a scrolled pane, and the pane's entry animation.
		m.LevelDialog = Dialog("LevelDialog", r, Level, 0);
		KineticScroll levels = m.LevelDialog.gameObject.AddComponent<KineticScroll>();
		levels.Target = Node("#ScrollPane", m.LevelDialog.transform).transform;
		Animation anim = Node("#Animation", m.LevelDialog.transform).gameObject.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "LevelsIn", length = 0.5f };
		m.LevelDialog.CustomButtons = new Collider[6];
		for (int i = 0; i < 6; i++)
		{
			Collider b = m.LevelDialog.CustomButtons[i] = Button("Level" + (i + 1), levels.Target, 0, 1.5f - 1.1f * i, 3f);
			MainMenuLevelButton lb = b.gameObject.AddComponent<MainMenuLevelButton>();
			lb.TextName = Label("TextName", b.transform, "");
			lb.Locked = Node("#Locked", b.transform, 1.2f).gameObject;
			lb.Stars = new GameObject[SailboatLevelInfo.MaxPoints];
			for (int s = 0; s < lb.Stars.Length; s++) lb.Stars[s] = Node("Star" + (s + 1), b.transform, 0.5f + 0.2f * s).gameObject;
		}
		m.TrainingDialog = Dialog("TrainingDialog", r, Level + new Vector3(10, 0, 0), 0);

		// Boats: a page per boat, scrolled sideways, and the arrows.
		m.SelectBoatDialog = Dialog("SelectBoatDialog", r, Boat, 180);
		KineticPageScroll boats = PageScroll(m.SelectBoatDialog, 5, "Boat_0");
		foreach (Transform page in boats.Target)
		{
			Transform select = Button("Select", page, 0, -1.8f).transform;
			Transform on = Node("#Checked", select).transform;
			Node("checked", on, -0.6f);
			Label("TextName", on, "Selected");
			Label("TextReq", Node("#Locked", select).transform, "{0}");
			Label("Text1", page, "{0}/{1}", 0, 2.2f);
			Label("Text2", page, "", 0, 1.8f);
			Placeholder("Boat", page, 0, 0.3f);
			Transform bars = Node("ProgressBars", page, 2.5f).transform;
			string[] bar = { "AccelerationProgressBar", "SpeedProgressBar", "SteeringProgressBar" }, up = { "AccUpg", "SpeedUpg", "SteerUpg" };
			Transform ups = Node("upgradesTexts", bars, 1f).transform;
			for (int i = 0; i < 3; i++)
			{
				GUIProgressBar progress = Node(bar[i], bars, 0, 0.5f - 0.5f * i).gameObject.AddComponent<GUIProgressBar>();
				progress.Bar = Placeholder("Bar", progress.transform, 0, 0);
				Label(up[i], ups, "", 0, 0.5f - 0.5f * i);
			}
		}

		// Help: pages shown while open, and the arrows.
		m.HelpDialog = Dialog("HelpDialog", r, Help, 0);
		PageScroll(m.HelpDialog, 4, "Page").Target.gameObject.SetActive(false);

		// About: the credits scroll up.
		m.AboutDialog = Dialog("AboutDialog", r, About, 0);
		KineticScroll credits = m.AboutDialog.gameObject.AddComponent<KineticScroll>();
		credits.Target = Label("#Credits", m.AboutDialog.transform, "Credits").transform;
		credits.MaxScroll = 6f;

		// News: the board that shows the downloaded news.
		m.NewsDialog = Dialog("NewsDialog", r, News, 180);
		Transform board = Placeholder("Board", m.NewsDialog.transform, 0, 0);
		m._News = board.gameObject.AddComponent<IDNews>();
		m._News._Collider = board.gameObject.AddComponent<BoxCollider>();
		m._News._Collider.transform.localScale = new Vector3(4, 2.5f, 0.1f);
		m._News._Board = board.renderer;
		m._News._TextureAdress = m._News._TextureAdressAndroid = m._News._iOSNewsVersionAdress = m._News._AndroidNewsVersionAdress = "";
		m._News._IOSLink = m._News._AndroidLink = m._News._TESTNewsVersionAdress = m._News._TESTTextureAdress = m._News._TESTIOSLink = "";

		// Sounds: the shared sources the managed sounds find by name.
		GameObject sounds = Node("SoundManager", r).gameObject;
		sounds.tag = "SoundManager";
		sounds.AddComponent<SoundManager>();
		AudioSource source = Node("MenuMusic", sounds.transform).gameObject.AddComponent<AudioSource>();
		source.clip = AudioClip.Create("MenuMusic", 44100 * 60, 2, 44100, false, false);
		source.loop = true;
		source.playOnAwake = false;

		GameObject dialogs = OptionsScene.Build(camera);
		dialogs.SetActive(true);
		root.SetActive(true);
		return m;
	}

	/// <summary>
	/// A child object at a local position.
	/// </summary>
	internal static Transform Node(string name, Transform parent, float x = 0, float y = 0)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = new Vector3(x, y, 0);
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return t;
	}

	internal static TextMesh Label(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		Transform t = parent.Find(name) ?? Node(name, parent, x, y);
		TextMesh mesh = t.gameObject.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	internal static Collider Button(string name, Transform parent, float x, float y, float width = 1.6f, float height = 0.5f)
	{
		BoxCollider box = Node(name, parent, x, y).gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 0.1f);
		return box;
	}

	/// <summary>
	/// A mode button with its available and unavailable states, each naming the mode and its stars.
	/// </summary>
	static Collider ModeButton(string name, Transform parent, float x, float y)
	{
		Collider button = Button(name, parent, x, y);
		foreach (string state in new[] { "#Available", "#Unavailable" })
		{
			Transform t = Node(state, button.transform);
			Label("TextName", t, "");
			Label("TextStars", t, "", 0.6f);
		}
		return button;
	}

	/// <summary>
	/// A blank mesh with a renderer: a hull, a bar or a board.
	/// </summary>
	internal static Transform Placeholder(string name, Transform parent, float x, float y)
	{
		Transform t = Node(name, parent, x, y);
		t.gameObject.AddComponent<MeshFilter>().mesh = new Mesh();
		t.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		return t;
	}

	/// <summary>
	/// A dialog facing the view point from the given distance ahead of it.
	/// </summary>
	static GUIDialog3DScript Dialog(string name, Transform root, Vector3 view, float yaw, float distance = 5f)
	{
		Transform t = Node(name, root);
		t.rotation = Quaternion.Euler(0, yaw, 0);
		t.position = view + t.rotation * new Vector3(0, 0, distance);
		return t.gameObject.AddComponent<GUIDialog3DScript>();
	}

	/// <summary>
	/// Pages ten units apart on the dialog's "#ScrollPane", scrolled sideways, with Next and Prev arrows.
	/// </summary>
	static KineticPageScroll PageScroll(GUIDialog3DScript dialog, int pages, string prefix)
	{
		KineticPageScroll scroll = dialog.gameObject.AddComponent<KineticPageScroll>();
		scroll.Target = Node("#ScrollPane", dialog.transform);
		scroll.Direction = new Vector3(-10, 0, 0);
		for (int i = 0; i < pages; i++) Label("Text", Node(prefix + (i + 1), scroll.Target, 10f * i), prefix + (i + 1));
		Button("ButtonNext", dialog.transform, 3.6f, 0, 0.5f);
		Button("ButtonPrev", dialog.transform, -3.6f, 0, 0.5f);
		return scroll;
	}

	/// <summary>
	/// A camera path from one view to another over a raised middle node.
	/// </summary>
	static RNS Path(string name, Transform root, Vector3 from, float fromYaw, Vector3 to, float toYaw, float side = 0f)
	{
		Transform path = Node(name, root);
		Vector3[] at = { from, (from + to) * 0.5f + new Vector3(0, 2, side), to };
		float[] yaw = { fromYaw, Mathf.LerpAngle(fromYaw, toYaw, 0.5f), toYaw };
		for (int i = 0; i < 3; i++)
		{
			Transform node = Node("Node" + i, path);
			node.position = at[i];
			node.rotation = Quaternion.Euler(0, yaw[i], 0);
		}
		return path.gameObject.AddComponent<RNS>();
	}
}
