/*
 * Tests the dialog manager: the order of its stack, which dialog has focus, modal dialogs, z
 * sorting, which presses it captures, and the messages it prints for unknown or repeated names.
 * Most tests build a small manager with two plain dialogs. The first test goes through the real
 * menu scene and the options dialog instead, checking the saved prefs and the images that follow
 * each button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DialogTests : TestBase
{
	Camera m_Camera;

	/// <summary>A manager under a camera looking along +z, with dialogs A and B on layer 8, both hidden.</summary>
	DialogManager Manager(bool modalA = false, bool sort = false)
	{
		m_Camera = new GameObject("Camera").AddComponent<Camera>();
		m_Camera.far = 100.3f;
		GameObject root = new GameObject("DialogManager");
		// The root stays inactive until the camera, flags and dialogs are set, so the manager
		// wakes with them in place.
		root.SetActive(false);
		DialogManager dm = root.AddComponent<DialogManager>();
		dm._Camera = m_Camera;
		dm._SortDialogs = sort;
		dm._Dialogs = new[] { Dialog(root, "A", -1f), Dialog(root, "B", 1f) };
		dm._Dialogs[0]._IsModal = modalA;
		root.SetActive(true);
		return dm;
	}

	static TDialog Dialog(GameObject root, string name, float x)
	{
		GameObject go = new GameObject(name) { layer = 8 };
		go.transform.parent = root.transform;
		// A sits at x -1 and B at x 1, both at z 5, side by side in the camera's view.
		go.transform.position = new Vector3(x, 0f, 5f);
		go.AddComponent<BoxCollider>();
		go.SetActive(false);
		return go.AddComponent<TDialog>();
	}

	[Fact]
	public void OptionsFromTheMenu()
	{
		MainMenuCameraScript menu = MenuScene.Build();
		Camera cam = menu.camera;
		Run(3f);
		Click(menu.MainDialog["7.Opszyns"], cam);
		Run(1f);
		DialogManager dm = TSingleton<DialogManager>.singleton;
		DialogOptions o = (DialogOptions)dm["DialogOptions"];
		Assert.True(dm.NumOpenedDialogs == 1 && o.IsActive);
		Action<string> press = name => Click(o.transform.Find(name), cam);
		bool? sound = null;
		Action<bool> ev = on => sound = on;
		// The event is static, so the handler is taken off in finally to keep it from firing in
		// later tests.
		DialogOptions.EventBtnSoundPressed += ev;
		try
		{
			press("0.Sound");
			Assert.True(sound == false && !SailboatPrefs.SoundEnabled && AudioListener.volume == 0f && !o._SoundOn.activeSelf);
			press("0.Sound");
			Assert.True(sound == true && SailboatPrefs.SoundEnabled && AudioListener.volume == 1f && o._SoundOn.activeSelf);
		}
		finally { DialogOptions.EventBtnSoundPressed -= ev; }
		GameObject[] modes = { o._SailHorizontal, o._SailHorizontalOn, o._SailVertical, o._SailVerticalOn };
		press("3.Sailor");
		Assert.True(SailboatPrefs.ForcedAutoSail && menu.ForcedAutoSailChecked);
		Assert.DoesNotContain(modes, m => m.activeSelf);
		// With auto sail forced the vertical button changes nothing: the mode stays
		// SailHorizontal.
		press("4.2.SailVertical");
		Assert.Equal(SpeedControlMode.SailHorizontal, SailboatPrefs.SpeedControlMode);
		press("3.Sailor");
		Assert.False(menu.ForcedAutoSailChecked);
		press("4.2.SailVertical");
		Assert.Equal(SpeedControlMode.SailVertical, SailboatPrefs.SpeedControlMode);
		// The four flags follow the order of modes: plain horizontal shown, its lit version
		// hidden, plain vertical hidden, lit vertical shown.
		Assert.Equal(new[] { true, false, false, true }, Array.ConvertAll(modes, m => m.activeSelf));
		press("NoButton");
		// NoButton starts the close, but the dialog still counts as open until time passes.
		Assert.Equal(1, dm.NumOpenedDialogs);
		Run(0.5f);
		Assert.True(dm.NumOpenedDialogs == 0 && !o.gameObject.activeSelf);
		Click(menu.MainDialog["7.Opszyns"], cam);
		Run(1f);
		Assert.True(o.IsActive);
		Input.PressKey(KeyCode.Escape);
		Run(0.5f);
		// Escape here closes the options only; it must not reach Application.Quit.
		Assert.True(dm.NumOpenedDialogs == 0 && !o.gameObject.activeSelf && !Application.isQuitting);
	}

	[Fact]
	public void ShowStacksAndFocuses_HideMovesFocus_ShowAtPlaces()
	{
		DialogManager dm = Manager();
		dm.ShowDialog("A");
		dm.ShowDialog("B");
		Assert.Equal(2, dm.NumOpenedDialogs);
		Assert.True(dm.HasFocus("B") && !dm.HasFocus("A") && dm.IsDialogVisible("A"));
		dm.HideDialog("B");
		Assert.True(dm.HasFocus("A") && !dm.IsDialogVisible("B"));
		Assert.Equal(1, dm.NumOpenedDialogs);
		dm.ShowDialogAt("B", new Vector3(1f, 2f, 3f));
		Assert.Equal(new Vector3(1f, 2f, 3f), dm["B"].transform.position);
		Assert.True(dm.HasFocus("B"));
	}

	[Fact]
	public void ModalKeepsFocusAndTakesEveryPress_SortOrdersZByStack()
	{
		DialogManager dm = Manager(modalA: true, sort: true);
		dm.ShowDialog("A");
		// Repeated shows of A don't add entries: the stack ends as B under A, which the z checks
		// below rely on.
		dm.ShowDialog("A");
		dm.ShowDialog("B");
		dm.ShowDialog("A");
		Assert.True(dm.HasFocus("A") && dm.IsDialogVisible("B"));
		// stack B, A: the depth 100 in four slices puts the bottom at 50 and the top at 25
		Assert.Equal(50.3f, dm["B"].transform.position.z, 3);
		Assert.Equal(25.3f, dm["A"].transform.position.z, 3);
		// A modal top dialog takes the press even at the screen origin, where no dialog need be.
		Assert.True(dm.EvMouseButtonDown(0, Vector3.zero));
	}

	[Fact]
	public void PressesOnTheDialogLayerOnly_WhileInputIsEnabled()
	{
		DialogManager dm = Manager();
		dm.ShowDialog("A");
		dm.ShowDialog("B");
		BoxCollider other = new GameObject("Other").AddComponent<BoxCollider>();
		// At y 2 the collider lies above both dialogs, off the dialog layer, so the manager must
		// not capture the click.
		other.transform.position = new Vector3(0f, 2f, 5f);
		Click(other, m_Camera);
		Assert.False(dm.PressCaptured);
		PlatformInput.IsEnabled = false;
		Click(dm["A"], m_Camera);
		Assert.True(dm.HasFocus("B") && !dm.PressCaptured);
		PlatformInput.IsEnabled = true;
		// A touch that begins on A's screen point should focus A and be captured just as a mouse
		// click would.
		Input.SetTouches(new Touch(0, m_Camera.WorldToScreenPoint(dm["A"].transform.position), TouchPhase.Began));
		Engine.Step(1f / 60f);
		Assert.True(dm.HasFocus("A") && dm.PressCaptured);
	}

	[Fact]
	public void PressOnADialogShownBeforeTheStackFocusesIt()
	{
		DialogManager dm = Manager();
		TDialog a = dm["A"];
		a._DialogInOut = a.gameObject.AddComponent<DialogInOut>();
		a.gameObject.SetActive(true);
		// A was made active directly and never shown through the manager; the press still adds it,
		// so one dialog counts as open.
		Click(a, m_Camera);
		Assert.True(dm.HasFocus("A") && dm.PressCaptured && dm.NumOpenedDialogs == 1);
	}

	[Fact]
	public void UnknownNamesPrintTheError()
	{
		DialogManager dm = Manager();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output goes to the StringWriter so the printed errors can be counted; the old
		// writer comes back in finally.
		Console.SetOut(log);
		try
		{
			dm.ShowDialog("X");
			dm.ShowDialogAt("X", Vector3.zero);
			dm.HideDialog("X");
			Assert.False(dm.IsDialogVisible("X") || dm.HasFocus("X"));
			dm.AddDialog(dm["A"]);
		}
		finally { Console.SetOut(console); }
		// Splitting on the message gives one more part than there are occurrences, so four errors
		// give five parts.
		Assert.Equal(4, log.ToString().Split("Error - Nie ma dialogu o nazwie = X").Length - 1);
		Assert.Contains("Istnieje juz dialog o nazwie = A", log.ToString());
		// The repeated AddDialog only prints its message; the count of dialogs stays at A and B.
		Assert.Equal(2, dm.NumDialogs);
		Assert.Throws<KeyNotFoundException>(() => dm["X"]);
	}
}
