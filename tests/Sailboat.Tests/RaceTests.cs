using UnityEngine;
using Xunit;

/// <summary>
/// The race, through the host's race scene: the boat sails under its own sheet and rudder, set by
/// drags through the HUD camera, and the stand-in's physics reaches the buoys and other boats.
/// </summary>
public class RaceTests : TestBase
{
	LevelScene s;

	void Build()
	{
		s = LevelScene.Build(false);
		Run(0.1f);
	}

	KineticScroll Slider => ((SailboatSailCasual)s.Panel.SpeedController).Slider;
	GUICtrlRotate Wheel => s.Panel.WheelController.Ctrl;
	float Speed => s.Boat.rigidbody.velocity.magnitude;

	static void RunUntil(System.Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step(1f / 60f);
	}

	/// <summary>Turns the wheel by the pixels until the heading is reached, then back to the middle.</summary>
	void Steer(float pixels, float heading)
	{
		Drag(Wheel, new Vector3(pixels, 0), s.GUICamera);
		RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(s.Boat.transform.eulerAngles.y, heading)) < 5, 10);
		Drag(Wheel, new Vector3(-pixels, 0), s.GUICamera);
	}

	[Fact]
	public void BoatSailsTheCourse_ClockStartsPopupsCountFinishFreezes()
	{
		Build();
		s.Panel.RefreshPeriod = 0;
		var popup = ((SailboatCheckpointNotify)Object.FindObjectOfType(typeof(SailboatCheckpointNotify))).Dialog;
		var arrow = Object.FindObjectOfType(typeof(GUISailboatDirectionNotifier)) as Component;
		float finish = 0;
		s.Level.EventFinished += t => finish = t;
		Run(1);
		Assert.InRange(s.Boat.transform.position.magnitude, 0, 0.01f);
		Assert.Equal("0:00.00", s.Panel.TextTime.text);

		// Across the wind the best sheet is a half; the start buoy starts the clock, with no pop-up.
		Drag(Slider, new Vector3(50, 0), s.GUICamera);
		RunUntil(() => s.Level.CurrentCheckpointNo == 1, 10);
		Assert.Equal(Time.time, s.Level.StartTime);
		Run(1);
		Assert.Equal(GlobalGameData.FormatTime(Time.time - s.Level.StartTime), s.Panel.TextTime.text);
		Assert.False(popup.gameObject.activeSelf);

		// Buoys 1 and 2 of 4 pop up n/2; the arrow turns to starboard toward buoy 2 before the turn.
		RunUntil(() => s.Level.CurrentCheckpointNo == 2, 10);
		Run(1);
		Assert.Equal("1/2", popup.transform.Find("TextCheckpoint").GetComponent<TextMesh>().text);
		Assert.InRange(arrow.transform.localEulerAngles.y, 20, 90);
		popup.Close();
		// Before the wind the sheet goes all out.
		Steer(90, 180);
		Drag(Slider, new Vector3(50, 0), s.GUICamera);
		RunUntil(() => s.Level.CurrentCheckpointNo == 3, 10);
		Run(0.1f);
		Assert.Equal("2/2", popup.transform.Find("TextCheckpoint").GetComponent<TextMesh>().text);
		popup.Close();
		RunUntil(() => s.Level.CurrentCheckpointNo == 4, 10);
		Run(2);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(finish > 10);
		Assert.Equal(GlobalGameData.FormatTime(finish), s.Panel.TextTime.text);

		GUISailboat.Instance.CloseAll();
		Assert.False(((GUISailboat)s.GUI).DialogInGame.gameObject.activeSelf || s.Panel.gameObject.activeSelf);
	}

	[Fact]
	public void DeadAngleGivesNoDrive_UpwindWarningWaitsItsDelay()
	{
		Build();
		s.Panel.RefreshPeriod = 0;
		var upwind = s.Panel.transform.Find("SailingUpwindText").gameObject;
		Steer(-180, 20);
		Drag(Slider, new Vector3(50, 0), s.GUICamera);
		Run(1.5f);
		Assert.Equal(Vector3.zero, s.Boat.rigidbody.velocity);
		Assert.False(upwind.activeSelf);
		Run(1.5f);
		Assert.True(upwind.activeSelf);
		Steer(180, 90);
		Run(0.1f);
		Assert.False(upwind.activeSelf);
		Assert.True(Speed > 0);
	}

	[Fact]
	public void ControllersDriveTheBoatUntilDisabled()
	{
		Build();
		Drag(Slider, new Vector3(50, 0), s.GUICamera);
		Run(1);
		Assert.Equal(0.5f, s.Boat.Sail, 2);
		Drag(Wheel, new Vector3(40, 0), s.GUICamera);
		Assert.Equal(20f / 90f, s.Boat.Rudder, 3);

		s.Panel.SpeedController.Enabled = s.Panel.SteerController.Enabled = false;
		Drag(Slider, new Vector3(50, 0), s.GUICamera);
		Drag(Wheel, new Vector3(40, 0), s.GUICamera);
		Run(1);
		Assert.Equal(0.5f, s.Boat.Sail, 2);
		Assert.Equal(20f / 90f, s.Boat.Rudder, 3);
		Assert.False(Slider.enabled || Wheel.enabled);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RaceTakesTheChosenBoatAndSlider_OrTheHiredSailorTrims(bool sailor)
	{
		SailboatPrefs.SpeedControlMode = SpeedControlMode.SailVertical;
		SailboatPrefs.ForcedAutoSail = sailor;
		SailboatPrefs.PlayerBoatName = "Hurricane";
		PlayerPrefs.SetInt("Skill_Sails", 10);
		Build();
		Assert.Same(s.Panel.SailVerticalController, s.Panel.SpeedController);
		Assert.Equal(!sailor, s.Panel.SailVerticalController.gameObject.activeSelf);
		Assert.False(s.Panel.SailHorizontalController.gameObject.activeSelf);
		Run(8);
		// The sailor trims at 85% of the best sheet (a half): 18 m/s of the Hurricane times 0.85.
		Assert.Equal(sailor ? 0.425f : 0f, s.Boat.Sail, 3);
		Assert.Equal(sailor ? 15.3f : 0f, Speed, 1);
	}

	[Theory]
	[InlineData(GameMode.Default, 50, 270, true)]
	[InlineData(GameMode.Tutorial, 50, 270, false)]
	[InlineData(GameMode.Default, 0, 270, false)]
	[InlineData(GameMode.Default, 50, 0, false)]
	public void BanditNeedsAFastHeadOnCollisionOutsideTimeAttack(GameMode mode, float sheetPixels, float rivalHeading, bool unlocked)
	{
		SailboatPrefs.GameMode = mode;
		Build();
		// The rival sails at the boat from ahead, or lies still in irons.
		Transform rival = s.Boat.transform.parent.Find("Rival");
		rival.position = new Vector3(60, 0, 0);
		rival.rotation = Quaternion.Euler(0, rivalHeading, 0);
		if (sheetPixels > 0) Drag(Slider, new Vector3(sheetPixels, 0), s.GUICamera);
		Run(10);
		Assert.True(rival.position.x < s.Boat.transform.position.x);
		Assert.Equal(unlocked, SailboatPrefs.BanditAchievementUnlocked);
	}

	[Theory]
	[InlineData(2f, true)]
	[InlineData(3f, false)]
	public void TouristNeedsLongContactWithThePalmIsland(float observationTime, bool unlocked)
	{
		Build();
		// The island lies across the course: at full speed the boat is 2.6 s in it.
		s.Boat.transform.parent.Find("PalmIsland").position = new Vector3(60, 0, 0);
		s.Boat.GetComponent<TouristAchievement>().ObservationTime = observationTime;
		Drag(Slider, new Vector3(50, 0), s.GUICamera);
		Run(12);
		Assert.True(s.Boat.transform.position.x > 80);
		Assert.Equal(unlocked, SailboatPrefs.TouristAchievementUnlocked);
		Assert.Equal(unlocked, Social.ReportedProgress.Contains(("216624", 100.0)));
	}
}
