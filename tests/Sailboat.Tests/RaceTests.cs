using UnityEngine;
using Xunit;

/// <summary>
/// Builds a race scene's objects: a GUI camera at z -10 sees buttons at z 0.
/// </summary>
static class RaceScene
{
	public static GameObject Obj(string name, Component parent = null, float x = 0, float y = 0, bool button = false)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (button) go.AddComponent<BoxCollider>();
		return go;
	}

	public static T Add<T>(string name, Component parent = null, float x = 0, float y = 0) where T : Component => Obj(name, parent, x, y).AddComponent<T>();

	public static Camera Cam()
	{
		var cam = Add<Camera>("Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>The player's boat, across the wind (it blows to -z).</summary>
	public static Boat Boat()
	{
		var boat = Add<Boat>("Boat");
		boat.gameObject.AddComponent<Rigidbody>();
		boat.gameObject.AddComponent<BoxCollider>();
		boat.transform.rotation = Quaternion.Euler(0, 90, 0);
		return boat;
	}

	public static SailboatLevel Level(params Vector3[] buoys)
	{
		var level = Add<SailboatLevel>("Level");
		level.Checkpoints = System.Array.ConvertAll(buoys, p => { var b = Add<SailboatBouyCheckpoint>("Buoy", level); b.transform.position = p; return b; });
		return level;
	}

	public static TextMesh Text(string name, Component parent, string text = "") { var t = Add<TextMesh>(name, parent); t.text = text; return t; }

	public static void Pass(SailboatBouyCheckpoint buoy, Boat boat) => buoy.SendMessage("OnTriggerStay", boat.collider);
}

public class RaceTests : TestBase
{
	readonly Camera cam;
	readonly Boat boat;

	public RaceTests()
	{
		cam = RaceScene.Cam();
		boat = RaceScene.Boat();
	}

	[Fact]
	public void HudFollowsTheRace()
	{
		var level = RaceScene.Level(new Vector3(0, 0, 10), new Vector3(0, 0, -10), new Vector3(5, 0, 5), new Vector3(9, 0, 9));
		var panel = RaceScene.Add<SailboatPanel>("PanelGame");
		panel.RefreshPeriod = 0;
		panel.TextTime = RaceScene.Text("TextTime", panel);
		var upwind = RaceScene.Obj("SailingUpwindText", panel);
		var dialog = RaceScene.Add<GUIDialog3DScript>("DialogCheckpoint");
		dialog.gameObject.AddComponent<GUICtrlAnim>();
		var label = RaceScene.Text("TextCheckpoint", dialog, "{0}/{1}");
		RaceScene.Add<SailboatCheckpointNotify>("Notify").Dialog = dialog;
		var arrow = RaceScene.Add<GUISailboatDirectionNotifier>("Arrow");
		arrow.Renderer = arrow.gameObject.AddComponent<MeshRenderer>();
		var gui = RaceScene.Add<GUISailboat>("GUI");
		gui.PanelGame = panel;
		gui.DialogInGame = RaceScene.Add<GUIDialog3DScript>("DialogInGame");
		gui.DialogAccept = RaceScene.Add<GUIDialog3DScript>("DialogAccept");

		Run(1);
		Assert.Equal("0:00.00", panel.TextTime.text);
		// The buoy to port of a boat heading +x is at 270 degrees; passing it, the start, starts the clock.
		Assert.InRange(Mathf.DeltaAngle(arrow.transform.localEulerAngles.y, 270), -1, 1);
		RaceScene.Pass(level.Checkpoints[0], boat);
		Run(1);
		Assert.Equal(GlobalGameData.FormatTime(Time.time - level.StartTime), panel.TextTime.text);
		Assert.InRange(Mathf.DeltaAngle(arrow.transform.localEulerAngles.y, 90), -1, 1);
		Assert.False(dialog.gameObject.activeSelf);

		// Into the wind: the warning waits SailingUpwindDelay (3 s), and leaving hides it.
		boat.transform.rotation = Quaternion.identity;
		Run(2.9f);
		Assert.False(upwind.activeSelf);
		Run(0.3f);
		Assert.True(upwind.activeSelf);
		boat.transform.rotation = Quaternion.Euler(0, 90, 0);
		Run(0.1f);
		Assert.False(upwind.activeSelf);

		// Only the current buoy counts; buoys 1 and 2 of 4 pop up n/2.
		string popups = "";
		float finish = 0;
		for (int i = 1; i < 4; i++)
		{
			dialog.Close();
			RaceScene.Pass(level.Checkpoints[(i + 1) % 4], boat);
			RaceScene.Pass(level.Checkpoints[i], boat);
			finish = Time.time - level.StartTime;
			Run(1);
			popups += (dialog.gameObject.activeSelf ? label.text : "-") + " ";
		}
		Assert.Equal("1/2 2/2 - ", popups);
		// The finish froze the clock on the race time.
		Assert.Equal(GlobalGameData.FormatTime(finish), panel.TextTime.text);

		gui.DialogInGame.Show();
		gui.DialogAccept.Show();
		GUISailboat.Instance.CloseAll();
		Assert.False(gui.DialogInGame.gameObject.activeSelf);
		Assert.True(gui.DialogAccept.gameObject.activeSelf);
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void ControllersDriveTheBoatUntilDisabled()
	{
		var sail = RaceScene.Add<SailboatSailCasual>("SailHorizontal");
		sail.Slider = RaceScene.Add<KineticScroll>("Slider", sail, -3);
		RaceScene.Obj("Knob", sail.Slider, 0, 0, true);
		var wheel = RaceScene.Add<SailboatSteerWheel>("Wheel");
		wheel.Ctrl = RaceScene.Obj("Ctrl", wheel, 3, 0, true).AddComponent<GUICtrlRotate>();
		Run(0.1f);

		Drag(sail.Slider, new Vector3(0, 50), cam);
		Assert.InRange(boat.Sail, 0.1f, 0.45f);
		Run(1);
		Assert.Equal(0.5f, boat.Sail, 2);
		Drag(wheel.Ctrl, new Vector3(40, 0), cam);
		Assert.Equal(20f / 90f, boat.Rudder, 3);

		sail.Enabled = wheel.Enabled = false;
		Drag(sail.Slider, new Vector3(0, 50), cam);
		Drag(wheel.Ctrl, new Vector3(40, 0), cam);
		Run(1);
		Assert.Equal(0.5f, boat.Sail, 2);
		Assert.Equal(20f / 90f, boat.Rudder, 3);
		Assert.False(sail.Slider.enabled || wheel.Ctrl.enabled);
	}

	[Theory]
	[InlineData(GameMode.Default, 10, -1, true)]
	[InlineData(GameMode.Tutorial, 10, -1, false)]
	[InlineData(GameMode.Default, 2, -1, false)]
	[InlineData(GameMode.Default, 10, 1, false)]
	public void BanditNeedsAFastHeadOnCollisionOutsideTimeAttack(GameMode mode, float speed, float rivalHeading, bool unlocked)
	{
		SailboatPrefs.GameMode = mode;
		boat.gameObject.AddComponent<BanditAchievement>();
		boat.rigidbody.velocity = new Vector3(speed, 0, 0);
		var rival = RaceScene.Add<SailboatBoat>("Rival", null, 20);
		rival.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(rivalHeading * 8, 0, 0);
		Run(0.1f);
		boat.SendMessage("OnCollisionEnter", new Collision(rival.gameObject.AddComponent<BoxCollider>()));
		Assert.Equal(unlocked, SailboatPrefs.BanditAchievementUnlocked);
	}

	[Theory]
	[InlineData(1.2f, true)]
	[InlineData(0.8f, false)]
	public void TouristNeedsLongContactWithThePalmIsland(float seconds, bool unlocked)
	{
		var island = RaceScene.Obj("Palm", null, 0, 0, true).collider;
		island.tag = "TouristCollider";
		boat.gameObject.AddComponent<TouristAchievement>().ObservationTime = 1;
		Run(0.1f);
		boat.SendMessage("OnCollisionEnter", new Collision(island));
		Run(seconds);
		boat.SendMessage("OnCollisionExit", new Collision(island));
		Assert.Equal(unlocked, SailboatPrefs.TouristAchievementUnlocked);
		Assert.Equal(unlocked, Social.ReportedProgress.Contains(("216624", 100.0)));
	}
}
