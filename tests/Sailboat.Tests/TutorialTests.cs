using UnityEngine;
using Xunit;

public class TutorialTests : TestBase
{
	Camera cam;
	Boat boat;
	SailboatLevel level;
	GUISailboatTutorial gui;
	SailboatSailCasual sailH, sailV;
	SailboatSteerWheel wheel;
	GameObject compass;
	AudioSource sound;

	static GUIDialog3DScript Dialog(string name, params string[] children)
	{
		var dialog = RaceScene.Add<GUIDialog3DScript>(name);
		for (int i = 0; i < children.Length; i++)
		{
			string[] path = children[i].Split('/');
			RaceScene.Obj(path[path.Length - 1], path.Length > 1 ? dialog[path[0]] ?? RaceScene.Obj(path[0], dialog).transform : dialog, i * 1.2f - 5, 2, true);
		}
		return dialog;
	}

	SailboatSailCasual Sail(string name, float x)
	{
		var sail = RaceScene.Add<SailboatSailCasual>(name);
		sail.Slider = RaceScene.Add<KineticScroll>("Slider", sail, x, -4);
		return sail;
	}

	/// <summary>The tutorial scene of the level; its controllers lie outside the game panel.</summary>
	void Build(int levelNo)
	{
		SailboatPrefs.Level = levelNo;
		cam = RaceScene.Cam();
		var sounds = RaceScene.Obj("SoundManager");
		sounds.tag = "SoundManager";
		sounds.AddComponent<SoundManager>();
		sound = RaceScene.Add<AudioSource>("Perfect", sounds.transform);
		boat = RaceScene.Boat();
		compass = RaceScene.Obj("Compass", boat);
		boat.gameObject.AddComponent<CompassShow>().Compass = compass;
		level = RaceScene.Level(new Vector3(0, 0, 10), new Vector3(0, 0, 20));
		var panel = RaceScene.Add<SailboatPanel>("PanelGame");
		panel.TextTime = RaceScene.Text("TextTime", panel);
		panel.SailHorizontalController = sailH = Sail("SailH", -2);
		panel.SailVerticalController = sailV = Sail("SailV", 0);
		panel.WheelController = wheel = RaceScene.Add<SailboatSteerWheel>("Wheel");
		wheel.Ctrl = RaceScene.Add<GUICtrlRotate>("Ctrl", wheel, 2, -4);

		var go = RaceScene.Obj("GUI");
		go.SetActive(false);
		gui = go.AddComponent<GUISailboatTutorial>();
		gui._PanelGame = panel;
		gui._Boat = boat;
		gui.DialogTasksYachtsman = Dialog("Yachtsman", "Tasks/frame");
		gui.DialogTasksSteersman = Dialog("Steersman", "Tasks/frame");
		gui.DialogPause = Dialog("Pause", "GhostON", "GhostOFF", "ButtonResume", "ButtonRestart", "ButtonExit", "Sail/ButtonSailCasual", "Sail/ButtonSailPro", "Wheel/WheelON", "Wheel/WheelOFF");
		gui._PauseDialogSailType = gui.DialogPause["Sail"].gameObject;
		gui._PauseDialogSteerType = gui.DialogPause["Wheel"].gameObject;
		gui.DialogInGame = Dialog("InGame");
		gui._PauseBtn = RaceScene.Obj("PauseBtn", gui.DialogInGame, 0, -2, true);
		gui.DialogSpeed = Dialog("Speed");
		gui.DialogBegin = Dialog("Begin");
		gui.DialogEnd = Dialog("End");
		gui.DialogPerfect = Dialog("DialogPerfect", "Text");
		gui.DialogPerfect.gameObject.AddComponent<ManagedSound>().SampleName = "Perfect";
		go.SetActive(true);
		RaceScene.Add<SailboatTutorialMainLoop>("MainLoop");
		Run(0.1f);
	}

	void Press(string button) { Click(gui.DialogPause[button], cam); Run(0.1f); }

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void StartShowsTheLevelsControllerAndTasks(int levelNo)
	{
		Build(levelNo);
		Assert.Equal(GameMode.Tutorial, SailboatPrefs.GameMode);
		Assert.True(gui.DialogInGame.gameObject.activeSelf && gui.DialogSpeed.gameObject.activeSelf);
		Assert.Equal(levelNo == 0, sailH.gameObject.activeInHierarchy);
		Assert.Equal(levelNo == 1, wheel.gameObject.activeInHierarchy);
		Assert.False(sailV.gameObject.activeInHierarchy);
		var tasks = levelNo == 0 ? gui.DialogTasksYachtsman : gui.DialogTasksSteersman;
		Assert.True(tasks["Tasks/frame"].gameObject.activeInHierarchy);
		Assert.False((levelNo == 0 ? gui.DialogTasksSteersman : gui.DialogTasksYachtsman).gameObject.activeSelf);
	}

	[Fact]
	public void EachCompletedTaskShowsPerfectWithItsSound()
	{
		Build(0);
		for (int i = 0; i < 2; i++)
		{
			gui.DialogPerfect["Text"].gameObject.SetActive(false);
			sound.Stop();
			RaceScene.Pass(level.Checkpoints[i], boat);
			Run(0.1f);
			Assert.True(gui.DialogPerfect["Text"].gameObject.activeInHierarchy);
			Assert.True(sound.isPlaying);
		}
	}

	[Fact]
	public void PauseMenuFreezesTogglesAndRestores()
	{
		Build(0);
		int ended = 0;
		System.Action onEnded = () => ended++;
		GUISailboatTutorial.EventPauseEnded += onEnded;
		Click(gui._PauseBtn.transform, cam);
		Run(0.1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(gui.DialogInGame.enabled || gui.CtrlSailSlider.enabled || gui.CtrlSteer.enabled || gui._PauseBtn.activeSelf);
		Assert.True(gui.DialogPause.gameObject.activeSelf);

		Press("GhostON");
		Assert.True(SoundManager.Instance.Pause);
		Press("Wheel/WheelON");
		Assert.False(compass.activeSelf || SailboatPrefs.CompasEnabled);
		Press("Sail/ButtonSailCasual");
		Assert.Equal(SpeedControlMode.SailVertical, SailboatPrefs.SpeedControlMode);
		Assert.Same(sailV.Slider, gui.CtrlSailSlider);
		Assert.Equal(0, ended);

		Press("ButtonResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gui.DialogInGame.enabled && gui.CtrlSailSlider.enabled && gui.CtrlSteer.enabled && gui._PauseBtn.activeSelf);
		Assert.True(sailV.gameObject.activeSelf && !sailH.gameObject.activeSelf && sailV.Shakes);
		Assert.False(gui.DialogPause.gameObject.activeSelf);
		Assert.Equal(1, ended);

		// Escape opens the menu, and Escape again closes it rather than opening a second one.
		for (int i = 0; i < 2; i++)
		{
			Input.PressKey(KeyCode.Escape);
			Run(0.1f);
			Input.ReleaseKey(KeyCode.Escape);
			Assert.Equal(i == 0, gui.DialogPause.gameObject.activeSelf);
		}
		Assert.Equal(2, ended);
		Assert.Equal(1f, Time.timeScale);
		GUISailboatTutorial.EventPauseEnded -= onEnded;
	}

	[Theory]
	[InlineData("ButtonRestart", "Tutorial_02", MainMenuCameraScript.Dialog.Main)]
	[InlineData("ButtonExit", "MainMenu", MainMenuCameraScript.Dialog.Level)]
	public void PauseMenuRestartsOrExits(string button, string scene, MainMenuCameraScript.Dialog dialog)
	{
		Build(1);
		Input.PressKey(KeyCode.Escape);
		Run(0.1f);
		Press(button);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(dialog, SailboatPrefs.MainMenuDialog);
	}

	[Fact]
	public void FingerFadesInLoopsAndFadesOutOnce()
	{
		var finger = RaceScene.Add<Animation>("Finger").gameObject.AddComponent<TutorialFinger>();
		AnimationClip Clip(string name, string end)
		{
			var clip = new AnimationClip { name = name, length = 1, wrapMode = end == null ? WrapMode.Loop : WrapMode.Once };
			if (end != null) clip.AddEvent(new AnimationEvent { time = 1, functionName = end });
			return clip;
		}
		finger._AnimFadeIn = Clip("in", "EvEndFadeIn");
		finger._AnimActive = Clip("active", null);
		finger._AnimFadeOut = Clip("out", "EvEndFadeOut");
		var anim = finger.animation;

		Run(0.5f);
		Assert.True(anim.IsPlaying("in"));
		finger.StartFadeOut();
		Run(2);
		Assert.True(anim.IsPlaying("active"));
		finger.StartFadeOut();
		Run(0.5f);
		Assert.True(anim.IsPlaying("out"));
		Run(0.6f);
		Assert.False(finger.gameObject.activeSelf || finger.enabled);
		finger.StartFadeOut();
		Assert.False(anim.isPlaying);
	}
}
