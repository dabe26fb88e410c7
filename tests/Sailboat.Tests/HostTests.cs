/*
 * Plays the game through Program.Step, as the host does. A tap from the menu loads the tutorial
 * level, and the pause dialog's exit returns to the menu on the level list. Load then takes a race
 * by name, while an unknown name keeps the menu.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The host loads the scene that the game asks for, after the frame that asked.
/// </summary>
public class HostTests : TestBase
{
	static void Frames(float seconds)
	{
		// Sixty host steps per second of game time, so Frames(1) runs 60 of them.
		for (int i = 0; i < seconds * 60; i++) Program.Step();
	}

	static void Tap(Component button, Camera camera)
	{
		Click(button, camera);
		Frames(1);
	}

	[Fact]
	public void MenuLoadsTheTutorial_PauseExitReturnsToTheLevelList_RacesAndUnknownNames()
	{
		SailboatPrefs.PlayerNameEntered = true;
		Program.Load(GlobalGameData.MenuScene);
		Frames(1);
		var m = Program.Menu;
		Tap(m.MainDialog["1.Play"], m.camera);
		Tap(m.ButtonTraining, m.camera);
		Tap(m.LevelDialog.CustomButtons[0], m.camera);
		Assert.Null(Program.Menu);
		var gui = Assert.IsType<GUISailboatTutorial>(Program.Level.GUI);
		// The old menu object now converts to false, as a destroyed Unity object does.
		Assert.False(m);

		Tap(gui._PauseBtn.transform, Program.Level.GUICamera);
		Tap(gui.DialogPause["ButtonExit"], Program.Level.GUICamera);
		m = Program.Menu;
		Assert.Null(Program.Level);
		Assert.InRange(Vector3.Distance(m.transform.position, m.PathToSelectLevel.GetPosition(1)), 0f, 0.3f);

		Program.Load("Nowhere");
		// An unknown scene name leaves the same menu in place.
		Assert.Same(m, Program.Menu);
		Program.Load("PortoRock_01");
		Assert.IsType<GUISailboat>(Program.Level.GUI);
	}
}
