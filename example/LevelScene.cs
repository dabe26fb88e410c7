using UnityEngine;

/// <summary>
/// A level's scene, built in code as the scene file holds it: one course serves every race and one
/// the tutorial. The player's boat, the level with its buoys as triggers, the chase camera, the sound
/// manager, and the HUD far above the water, seen through its own camera: the game panel (clock,
/// upwind warning), the sail sliders and the wheel beside it, and the race's GUI (with a palm island,
/// a rival on a fixed sheet, the checkpoint pop-up and the arrow to the buoy) or the tutorial's (its
/// dialogs and main loop). The boat comes first, as the controllers look it up; all of it is built
/// under an inactive root, then woken at once.
/// </summary>
public class LevelScene
{
	// The wind blows to -z and the boat starts heading +x. The race turns downwind after its second
	// buoy; the tutorial's buoys lie on the starting heading.
	static readonly Vector3[] RaceBuoys = { new Vector3(40, 0, 0), new Vector3(90, 0, 0), new Vector3(110, 0, -50), new Vector3(110, 0, -100) };
	static readonly Vector3[] TutorialBuoys = { new Vector3(40, 0, 0), new Vector3(80, 0, 0), new Vector3(120, 0, 0) };

	public Boat Boat;
	public SailboatLevel Level;
	public SailboatPanel Panel;
	public Camera GUICamera;
	public GUIBase GUI;

	public static LevelScene Build(bool tutorial)
	{
		LevelScene s = new LevelScene();
		GameObject root = new GameObject(tutorial ? "Tutorial" : "Race");
		root.SetActive(false);
		Transform r = root.transform;

		s.Boat = Hull("Boat", r, Vector3.zero, 90).AddComponent<Boat>();
		s.Boat.gameObject.AddComponent<CompassShow>().Compass = MenuScene.Node("Compass", s.Boat.transform, 0, 2).gameObject;
		s.Boat.gameObject.AddComponent<BanditAchievement>();
		s.Boat.gameObject.AddComponent<TouristAchievement>();

		s.Level = MenuScene.Node("Level", r).gameObject.AddComponent<SailboatLevel>();
		Vector3[] buoys = tutorial ? TutorialBuoys : RaceBuoys;
		s.Level.Checkpoints = new SailboatBouyCheckpoint[buoys.Length];
		for (int i = 0; i < buoys.Length; i++)
		{
			BoxCollider buoy = Box("Buoy" + i, s.Level.transform, buoys[i], new Vector3(16, 4, 16));
			buoy.isTrigger = true;
			s.Level.Checkpoints[i] = buoy.gameObject.AddComponent<SailboatBouyCheckpoint>();
		}

		GameObject cam = MenuScene.Node("MainCamera", r).gameObject;
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		FallowCameraScript follow = cam.AddComponent<FallowCameraScript>();
		follow.LookAt = s.Boat.transform;
		follow.LookAtHelper = MenuScene.Node("LookAtHelper", r);
		follow.Distance = 15;
		follow.Height = 6;
		follow.RotateWithTarget = true;

		GameObject sounds = MenuScene.Node("SoundManager", r).gameObject;
		sounds.tag = "SoundManager";
		sounds.AddComponent<SoundManager>();
		MenuScene.Node("Perfect", sounds.transform).gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("Perfect", 44100, 1, 44100, false, false);

		Transform hud = MenuScene.Node("HUD", r, 0, 500);
		s.GUICamera = MenuScene.Node("GUICamera", hud).gameObject.AddComponent<Camera>();
		s.GUICamera.transform.localPosition = new Vector3(0, 0, -10);
		s.GUICamera.depth = 1;
		s.Panel = MenuScene.Node("PanelGame", hud).gameObject.AddComponent<SailboatPanel>();
		s.Panel.TextTime = MenuScene.Label("TextTime", s.Panel.transform, "0:00.00", 0, 5);
		MenuScene.Label("SailingUpwindText", s.Panel.transform, "Sailing upwind!", 0, 4);
		s.Panel.SailHorizontalController = Sail("SailHorizontal", hud, s.GUICamera, Vector3.right);
		s.Panel.SailVerticalController = Sail("SailVertical", hud, s.GUICamera, Vector3.up);
		s.Panel.WheelController = MenuScene.Node("SteerWheel", hud, 6, -3).gameObject.AddComponent<SailboatSteerWheel>();
		s.Panel.WheelController.Ctrl = MenuScene.Button("Wheel", s.Panel.WheelController.transform, 0, 0, 2, 2).gameObject.AddComponent<GUICtrlRotate>();
		s.Panel.WheelController.Ctrl.GUICamera = s.GUICamera;

		s.GUI = tutorial ? (GUIBase)Tutorial(s, hud) : Race(s, r, hud);
		root.SetActive(true);
		return s;
	}

	static GUISailboat Race(LevelScene s, Transform r, Transform hud)
	{
		Box("PalmIsland", r, new Vector3(60, 0, -40), new Vector3(20, 4, 20)).tag = "TouristCollider";
		SailboatBoat rival = Hull("Rival", r, new Vector3(120, 0, 30), 270).AddComponent<SailboatBoat>();
		rival.Sail = 0.4f;

		GUISailboat gui = MenuScene.Node("GUI", hud).gameObject.AddComponent<GUISailboat>();
		gui.PanelGame = s.Panel;
		gui.DialogInGame = Dialog("DialogInGame", hud, s.GUICamera, 0);
		GUIDialog3DScript popup = Dialog("DialogCheckpoint", hud, s.GUICamera, 0);
		popup.gameObject.AddComponent<GUICtrlAnim>();
		MenuScene.Label("TextCheckpoint", popup.transform, "{0}/{1}", 0, 2);
		MenuScene.Node("CheckpointNotify", hud).gameObject.AddComponent<SailboatCheckpointNotify>().Dialog = popup;
		GUISailboatDirectionNotifier arrow = MenuScene.Placeholder("Arrow", hud, 0, 3).gameObject.AddComponent<GUISailboatDirectionNotifier>();
		arrow.Renderer = arrow.renderer;
		return gui;
	}

	static GUISailboatTutorial Tutorial(LevelScene s, Transform hud)
	{
		GUISailboatTutorial gui = MenuScene.Node("GUI", hud).gameObject.AddComponent<GUISailboatTutorial>();
		gui._PanelGame = s.Panel;
		gui._Boat = s.Boat;
		gui.DialogTasksYachtsman = Dialog("DialogTasksYachtsman", hud, s.GUICamera, 4, "Tasks/frame");
		gui.DialogTasksSteersman = Dialog("DialogTasksSteersman", hud, s.GUICamera, 4, "Tasks/frame");
		gui.DialogPause = Dialog("DialogPause", hud, s.GUICamera, 0, "GhostON", "GhostOFF", "ButtonResume", "ButtonRestart", "ButtonExit",
			"Sail/ButtonSailCasual", "Sail/ButtonSailPro", "Wheel/WheelON", "Wheel/WheelOFF");
		gui._PauseDialogSailType = gui.DialogPause["Sail"].gameObject;
		gui._PauseDialogSteerType = gui.DialogPause["Wheel"].gameObject;
		gui.DialogInGame = Dialog("DialogInGame", hud, s.GUICamera, 0);
		gui._PauseBtn = MenuScene.Button("PauseBtn", gui.DialogInGame.transform, 7, 5, 1, 0.5f).gameObject;
		gui.DialogSpeed = Dialog("DialogSpeed", hud, s.GUICamera, 0);
		gui.DialogBegin = Dialog("DialogBegin", hud, s.GUICamera, 0);
		gui.DialogEnd = Dialog("DialogEnd", hud, s.GUICamera, 0);
		gui.DialogPerfect = Dialog("DialogPerfect", hud, s.GUICamera, 0);
		MenuScene.Label("Text", gui.DialogPerfect.transform, "Perfect!", 0, 2);
		gui.DialogPerfect.gameObject.AddComponent<ManagedSound>().SampleName = "Perfect";
		MenuScene.Node("MainLoop", hud).gameObject.AddComponent<SailboatTutorialMainLoop>();
		return gui;
	}

	/// <summary>
	/// A boat's object with its rigidbody and hull box, heading yaw degrees from +z.
	/// </summary>
	static GameObject Hull(string name, Transform root, Vector3 at, float yaw)
	{
		BoxCollider hull = Box(name, root, at, new Vector3(2, 2, 6));
		hull.transform.rotation = Quaternion.Euler(0, yaw, 0);
		hull.gameObject.AddComponent<Rigidbody>();
		return hull.gameObject;
	}

	static BoxCollider Box(string name, Transform parent, Vector3 at, Vector3 size)
	{
		BoxCollider box = MenuScene.Node(name, parent).gameObject.AddComponent<BoxCollider>();
		box.transform.position = at;
		box.size = size;
		return box;
	}

	/// <summary>
	/// A sail controller left of the wheel: a slider whose knob moves along direction.
	/// </summary>
	static SailboatSailCasual Sail(string name, Transform hud, Camera gui, Vector3 direction)
	{
		SailboatSailCasual sail = MenuScene.Node(name, hud, -6, -3).gameObject.AddComponent<SailboatSailCasual>();
		sail.Slider = MenuScene.Button("Slider", sail.transform, 0, 0, 2, 2).gameObject.AddComponent<KineticScroll>();
		sail.Slider.GUICamera = gui;
		sail.Slider.Direction = direction;
		sail.Slider.Target = MenuScene.Label("Knob", sail.Slider.transform, "||").transform;
		return sail;
	}

	/// <summary>
	/// A HUD dialog with its buttons in a row at height y; "Group/Button" puts a button in a group.
	/// </summary>
	static GUIDialog3DScript Dialog(string name, Transform hud, Camera gui, float y, params string[] buttons)
	{
		GUIDialog3DScript dialog = MenuScene.Node(name, hud).gameObject.AddComponent<GUIDialog3DScript>();
		dialog.GUICamera = gui;
		for (int i = 0; i < buttons.Length; i++)
		{
			string[] path = buttons[i].Split('/');
			Transform parent = path.Length > 1 ? dialog[path[0]] ?? MenuScene.Node(path[0], dialog.transform) : dialog.transform;
			MenuScene.Button(path[path.Length - 1], parent, i * 1.2f - 5, y, 1, 0.5f);
		}
		return dialog;
	}
}
