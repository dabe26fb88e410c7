/*
 * Drives the tutorial levels through the tutorial scene and its pause menu. Build sets the level
 * in prefs before building the scene, caches the tutorial GUI and HUD camera, and runs 6 frames so
 * start-up finishes before any assertion. The tests check which sail controller, wheel and task
 * dialog each level shows, and that the first three checkpoints each bring the Perfect text and
 * sound. They also check that pausing stops time and toggles sound, compass and sail mode, that
 * restart and exit load the expected scenes, and that the finger animation plays in order.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial, through the host's tutorial scene: clicks and drags go through the HUD camera.
/// </summary>
public class TutorialTests : TestBase
{
	LevelScene s;
	GUISailboatTutorial gui;
	Camera cam;

	SailboatSailCasual SailH => (SailboatSailCasual)s.Panel.SailHorizontalController;
	SailboatSailCasual SailV => (SailboatSailCasual)s.Panel.SailVerticalController;

	void Build(int levelNo)
	{
		SailboatPrefs.Level = levelNo;
		s = LevelScene.Build(true);
		gui = (GUISailboatTutorial)s.GUI;
		cam = s.GUICamera;
		Run(0.1f);
	}

	/// <summary>
	/// Buttons are found by path inside the pause dialog. The 6 extra frames give the click time to
	/// take effect.
	/// </summary>
	void Press(string button) { Click(gui.DialogPause[button], cam); Run(0.1f); }

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void StartShowsTheLevelsControllerAndTasks(int levelNo)
	{
		Build(levelNo);
		Assert.Equal(GameMode.Tutorial, SailboatPrefs.GameMode);
		Assert.True(gui.DialogInGame.gameObject.activeSelf && gui.DialogSpeed.gameObject.activeSelf);
		// Level 0 shows the horizontal sail slider, and level 1 shows the wheel instead.
		Assert.Equal(levelNo == 0, SailH.gameObject.activeInHierarchy);
		Assert.Equal(levelNo == 1, s.Panel.WheelController.gameObject.activeInHierarchy);
		Assert.False(SailV.gameObject.activeInHierarchy);
		var tasks = levelNo == 0 ? gui.DialogTasksYachtsman : gui.DialogTasksSteersman;
		Assert.True(tasks["Tasks/frame"].gameObject.activeInHierarchy);
		Assert.False((levelNo == 0 ? gui.DialogTasksSteersman : gui.DialogTasksYachtsman).gameObject.activeSelf);
		// The steering lesson's sail is not the player's: it is trimmed, and the boat sails.
		Run(2);
		Assert.Equal(levelNo == 1, s.Boat.rigidbody.velocity.magnitude > 1);
	}

	[Fact]
	public void EachCompletedTaskShowsPerfectWithItsSound()
	{
		Build(0);
		var sound = s.Boat.transform.parent.Find("SoundManager/Perfect").GetComponent<AudioSource>();
		Drag(SailH.Slider, new Vector3(50, 0), cam);
		// The text and sound are reset before each checkpoint so that the assertions only see what
		// that checkpoint triggered. Waiting is capped at 600 frames, which is 10 s.
		for (int i = 1; i <= 3; i++)
		{
			gui.DialogPerfect["Text"].gameObject.SetActive(false);
			sound.Stop();
			for (int f = 0; f < 600 && s.Level.CurrentCheckpointNo < i; f++) Engine.Step(1f / 60f);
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
		// The event is static, so the handler is removed at the end. Otherwise it would outlive
		// this test.
		GUISailboatTutorial.EventPauseEnded += onEnded;
		Click(gui._PauseBtn.transform, cam);
		Run(0.1f);
		Assert.Equal(0f, Time.timeScale);
		// At a time scale of 0, Run still steps frames, so the pause buttons below still respond.
		Assert.False(gui.DialogInGame.enabled || gui.CtrlSailSlider.enabled || gui.CtrlSteer.enabled || gui._PauseBtn.activeSelf);
		Assert.True(gui.DialogPause.gameObject.activeSelf);

		Press("GhostON");
		Assert.True(SoundManager.Instance.Pause);
		Press("Wheel/WheelON");
		Assert.False(s.Boat.GetComponent<CompassShow>().Compass.activeSelf || SailboatPrefs.CompasEnabled);
		// The mode in use is locked; the other one switches to it.
		Press("Sail/ButtonSailCasual");
		Assert.Equal(SpeedControlMode.SailHorizontal, SailboatPrefs.SpeedControlMode);
		Press("Sail/ButtonSailPro");
		Assert.Equal(SpeedControlMode.SailVertical, SailboatPrefs.SpeedControlMode);
		// After the switch, the Pro button's collider is off, so it can't be pressed again. The
		// pause slider reference now points to the vertical slider.
		Assert.False(gui.DialogPause["Sail/ButtonSailPro"].collider.enabled);
		Assert.Same(SailV.Slider, gui.CtrlSailSlider);
		// Toggling options inside the menu does not end the pause.
		Assert.Equal(0, ended);

		Press("ButtonResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gui.DialogInGame.enabled && gui.CtrlSailSlider.enabled && gui.CtrlSteer.enabled && gui._PauseBtn.activeSelf);
		Assert.True(SailV.gameObject.activeSelf && !SailH.gameObject.activeSelf && SailV.Shakes);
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
		// For level 1, Restart reloads "Tutorial_02" and returns to the Main dialog, while Exit
		// loads MainMenu with the Level dialog chosen.
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(dialog, SailboatPrefs.MainMenuDialog);
	}

	[Fact]
	public void FingerFadesInLoopsAndFadesOutOnce()
	{
		// The Animation is added before TutorialFinger because the finger plays its clips through
		// that component.
		var finger = new GameObject("Finger").AddComponent<Animation>().gameObject.AddComponent<TutorialFinger>();
		// A null end gives a looping clip with no event. Otherwise the clip plays once and calls
		// the named method at 1 s, its full length.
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
		// This call comes during the fade-in. The test expects the loop to follow anyway, so a
		// fade-out is not started yet.
		finger.StartFadeOut();
		Run(2);
		Assert.True(anim.IsPlaying("active"));
		finger.StartFadeOut();
		Run(0.5f);
		Assert.True(anim.IsPlaying("out"));
		// 1.1 s after the second call, the fade-out's end event has run, which deactivates the
		// object and disables the component.
		Run(0.6f);
		Assert.False(finger.gameObject.activeSelf || finger.enabled);
		// A further call on the hidden finger starts no animation.
		finger.StartFadeOut();
		Assert.False(anim.isPlaying);
	}
}
