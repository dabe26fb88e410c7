/*
 * Walks the main menu through clicks, keys and typed text. It checks where the camera glides on
 * each path, what the dialogs show, and what lands in the prefs, in Social's record and in
 * Application's last URL or level. Each input helper runs a second of frames after its input so
 * the camera can finish moving before At checks it. The news tests start a small loopback web
 * server, point the news component at it, and wait on the downloads in rounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu, through the host's menu scene: clicks go through the camera's ray cast.
/// </summary>
public class MenuTests : TestBase
{
	MainMenuCameraScript m;

	/// <summary>Builds the menu and lets the camera reach the main dialog.</summary>
	void Open()
	{
		m = MenuScene.Build();
		Run(1f);
	}

	void Tap(Component button)
	{
		Click(button, m.camera);
		Run(1f);
	}

	static void Key(KeyCode key)
	{
		// The key is down for one Step only; the Run after the release lets it register as an up
		// too.
		Input.PressKey(key);
		Engine.Step(1f / 60f);
		Input.ReleaseKey(key);
		Run(1f);
	}

	void At(RNS path, float t = 1f)
	{
		// t 1 checks the end of the path and t 0 its start, within 0.3 units.
		Assert.InRange(Vector3.Distance(m.transform.position, path.GetPosition(t)), 0f, 0.3f);
	}

	static bool On(Component c, string path) { return c.transform.Find(path).gameObject.active; }
	static string Text(Component c, string path) { return c.transform.Find(path).GetComponent<TextMesh>().text; }

	[Fact]
	public void ButtonsGlideAlongTheirPaths_EscapeGoesBack_ThenQuits()
	{
		// With the name already entered, Play goes straight on instead of asking for it.
		SailboatPrefs.PlayerNameEntered = true;
		Open();
		At(m.PathToMain);
		Tap(m.MainDialog["1.Play"]);
		At(m.PathToSelectMode);
		Key(KeyCode.Escape);
		// Escape runs the camera back to the start of the same path.
		At(m.PathToSelectMode, 0f);
		foreach (var (button, path) in new[] { ("3.Help", m.PathToHelp), ("4.About", m.PathToAbout), ("6.News", m._PathToNews) })
		{
			Tap(m.MainDialog[button]);
			At(path);
			Key(KeyCode.Escape);
			At(path, 0f);
		}
		// With the options open, Escape closes them; then it quits.
		Tap(m.MainDialog["7.Opszyns"]);
		Key(KeyCode.Escape);
		Assert.False(Application.isQuitting);
		Key(KeyCode.Escape);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void FirstPlayAsksTheName_CutToItsLength_ThenGoesOn()
	{
		Open();
		Tap(m.MainDialog["1.Play"]);
		// Without a stored name, Play stays on the main dialog's path and waits for the name.
		At(m.PathToMain);
		Input.Type("Skipper");
		// The typed text goes in with the Return press in the same frame, since inputString is
		// cleared when a frame ends.
		Key(KeyCode.Return);
		Assert.Equal("Skipper", SailboatPrefs.PlayerName);
		Assert.Equal("Skipper", Text(m.MainDialog.transform, "7.PlayersName"));
		At(m.PathToSelectMode);

		Key(KeyCode.Escape);
		Tap(m.MainDialog["7.PlayersName"]);
		Input.Type(" of the seven seas");
		Key(KeyCode.Return);
		// Typing appends to the stored name: "Skipper" (7) plus " of t" (5) fills the 12 that
		// PLAYER_NAME_LENGTH allows, and the rest is cut.
		Assert.Equal("Skipper of t", SailboatPrefs.PlayerName);
		Assert.Equal(SailboatPrefs.PLAYER_NAME_LENGTH, SailboatPrefs.PlayerName.Length);
		At(m.PathToSelectMode, 0f);
	}

	[Fact]
	public void ModesFillTheLevels_AvailableLevelLoads_ChangesAnimateOnReturn()
	{
		PlayerPrefs.SetInt("PlayerXP", 2000);
		SailboatPrefs.PlayerNameEntered = true;
		// Keeps the hire-sailor popup from coming up when Captain is pressed.
		SailboatPrefs.ShowHireSailorDialogInMenu = false;
		Open();
		Tap(m.MainDialog["1.Play"]);
		Transform steer = m.ButtonSteerman.transform;
		Assert.False(On(steer, "#Available"));
		Assert.Equal("6", Text(steer, "#Unavailable/TextStars"));
		// Steerman needs the 6 stars its text shows, so it stays disabled and the tap below leaves
		// the camera on the mode path.
		Assert.False(m.ButtonSteerman.enabled);
		Tap(m.ButtonSteerman);
		At(m.PathToSelectMode);

		Collider[] levels = m.LevelDialog.CustomButtons;
		foreach (var (button, count, name) in new[] { (m.ButtonYachtman, 2, "Regatta"), (m.ButtonTraining, 2, "Sailing"), (m.ButtonCaptain, 5, "Porto Rock") })
		{
			Tap(button);
			At(m.PathToSelectLevel);
			for (int i = 0; i < levels.Length; i++) Assert.Equal(i < count, levels[i].gameObject.active);
			Assert.Equal(name, Text(levels[0].transform, "TextName"));
			// Only longer lists scroll: Captain's 5 levels give (5 - 1) * 1.1 = 4.4, the 2-level
			// lists 0.
			Assert.Equal(count > 2 ? (count - 1) * 1.1f : 0f, m.LevelDialog.Scroll.MaxScroll, 3);
			// Captain's list, the last one, stays open for the taps below.
			if (count < 5) Key(KeyCode.Escape);
		}

		Tap(levels[3]);
		// loadedLevelName is still empty, so the tap on the fourth level loaded nothing.
		Assert.Equal("", Application.loadedLevelName);
		// A drag scrolls the list by its own length, however far the last click was.
		Drag(levels[1], new Vector3(0, 100, 0), m.camera);
		Run(1f);
		Assert.Equal(1f, m.LevelDialog.Scroll.CurrentScroll, 2);
		Tap(levels[0]);
		// The level is asked for through Application.LoadLevel(string), which records its name.
		Assert.Equal("PortoRock_01", Application.loadedLevelName);
		Run(1f);
		Assert.Equal(0f, m.GetComponent<ManagedSound>().Volume);
		Key(KeyCode.Escape);
		At(m.PathToSelectLevel);

		// The race won 3 points; the menu comes back on the level list.
		SailboatLevelsSettings.Instance.Captain[0].Points = 3;
		GlobalGameData.Get().LoadMenu(MainMenuCameraScript.Dialog.Level);
		// The old menu root is destroyed at once, so the rebuilt menu is the only one in the
		// scene.
		UnityEngine.Object.DestroyImmediate(m.transform.parent.gameObject);
		m = MenuScene.Build();
		Run(0.1f);
		levels = m.LevelDialog.CustomButtons;
		// Just after the rebuild the new stars and the unlock aren't shown yet; three seconds
		// later they are.
		Assert.False(On(levels[0], "Star1"));
		Assert.True(On(levels[1], "#Locked"));
		Run(3f);
		Assert.True(On(levels[0], "Star3"));
		Assert.False(On(levels[1], "#Locked"));
		At(m.PathToSelectLevel);
	}

	[Fact]
	public void BoatPages_NextPrev_XPLocks_SelectUnlockedOnly()
	{
		PlayerPrefs.SetInt("PlayerXP", 400);
		SailboatPrefs.PlayerNameEntered = true;
		Open();
		Tap(m.MainDialog["1.Play"]);
		Tap(m.ButtonBoatSelector);
		At(m.PathToSelectBoat);
		GUIDialog3DScript d = m.SelectBoatDialog;
		KineticPageScroll scroll = (KineticPageScroll)d.Scroll;
		Func<int, Transform> page = i => scroll.Target.GetChild(i);
		Assert.Equal(4, scroll.PagesCount);
		Assert.False(page(4).gameObject.active);
		Assert.Equal("2/4", Text(page(1), "Text1"));
		Assert.Equal("Dolphin", Text(page(1), "Text2"));
		Assert.NotNull(page(1).Find("Hull_Dolphin(Clone)"));
		Assert.Equal("400", Text(page(2), "Select/#Locked/TextReq"));
		Assert.NotNull(page(2).Find("GhostHull(Clone)"));
		Assert.Equal(0.55f, page(1).Find("ProgressBars/AccelerationProgressBar/Bar").localScale.x, 3);
		Assert.False(On(d.transform, "ButtonPrev"));

		Tap(d["ButtonNext"]);
		Assert.True(On(d.transform, "ButtonPrev") && On(d.transform, "ButtonNext"));
		Tap(page(1).Find("Select"));
		Assert.Equal("Dolphin", SailboatPrefs.PlayerBoatName);
		Assert.Equal("Dolphin", Text(m.ModeDialog.transform, "#ScrollPane/ButtonBoatSelector/#Available/TextStars"));
		Assert.True(On(page(1), "Select/#Checked/checked"));
		Assert.False(On(page(0), "Select/#Checked/checked"));

		Tap(d["ButtonNext"]);
		Tap(page(2).Find("Select"));
		// Select on the locked page 2 leaves the choice on Dolphin.
		Assert.Equal("Dolphin", SailboatPrefs.PlayerBoatName);
		Tap(d["ButtonNext"]);
		Assert.Equal(3, scroll.CurrentPage);
		Assert.False(On(d.transform, "ButtonNext"));

		Key(KeyCode.Escape);
		At(m.PathToSelectBoat, 0f);
		// After Escape only the renderers of page 3, the page left showing, stay enabled.
		for (int i = 0; i < 4; i++)
			foreach (Renderer r in page(i).GetComponentsInChildren<Renderer>()) Assert.Equal(i == 3, r.enabled);
	}

	[Fact]
	public void HireSailorPopup_YesOrEscape_SetsAutoSail_ThenLevels()
	{
		SailboatPrefs.PlayerNameEntered = true;
		SailboatPrefs.MainMenuBtnTutorialPressed = true;
		// Sets the skill value that appears as the +5 in the auto sail text at the end.
		PlayerPrefs.SetInt("Skill_Sails", 5);
		// Each start shows the popup on the first Captain click: Yes the first time, Escape (as No) the next.
		foreach (bool yes in new[] { true, false })
		{
			// m still holds the previous round's menu; its root is destroyed before the rebuild.
			if (m != null) UnityEngine.Object.DestroyImmediate(m.transform.parent.gameObject);
			SailboatPrefs.ShowHireSailorDialogInMenu = true;
			Open();
			Tap(m.MainDialog["1.Play"]);
			Tap(m.ButtonCaptain);
			Assert.True(m.HireSailorDialog.gameObject.active);
			Assert.False(m.ModeDialog.enabled);
			At(m.PathToSelectMode);
			if (yes) Tap(m.HireSailorDialog["YesButton"]);
			else Key(KeyCode.Escape);
			Assert.Equal(yes, SailboatPrefs.ForcedAutoSail);
			Assert.Equal(yes, On(m.ButtonAutoSail, "#Checked"));
			Assert.NotEqual(yes, On(m.ButtonAutoSail, "#Unchecked"));
			Assert.False(m.HireSailorDialog.gameObject.active);
			Assert.True(m.ModeDialog.enabled);
			At(m.PathToSelectLevel);
		}

		Key(KeyCode.Escape);
		Tap(m.ButtonAutoSail);
		Assert.True(SailboatPrefs.ForcedAutoSail);
		Assert.True(On(m.ButtonAutoSail, "#Checked"));
		Assert.Equal("skills: (75+5)%", Text(m.ButtonAutoSail, "Skill"));
	}

	[Fact]
	public void HelpPages_Achievement_AboutCredits_MoreGames_Ranking()
	{
		SailboatPrefs.PlayerNameEntered = true;
		Open();
		GUIDialog3DScript help = m.HelpDialog;
		KineticPageScroll pages = (KineticPageScroll)help.Scroll;
		Tap(m.MainDialog["3.Help"]);
		Assert.True(On(help.transform, "#ScrollPane"));
		Assert.False(On(help.transform, "ButtonPrev"));
		// Three Next presses go from page 0 to the last page, 3.
		for (int i = 0; i < 3; i++) Tap(help["ButtonNext"]);
		Assert.Equal(3, pages.CurrentPage);
		Assert.False(On(help.transform, "ButtonNext"));
		Tap(help["ButtonPrev"]);
		Tap(help["ButtonNext"]);
		// Reaching the last page a second time doesn't report the help achievement again.
		Assert.Single(Social.ReportedProgress, p => p.id == "sailboat.pro.help");
		Key(KeyCode.Escape);
		Assert.Equal(0, pages.CurrentPage);
		Assert.False(On(help.transform, "#ScrollPane"));

		KineticScroll credits = m.AboutDialog.Scroll;
		// Set before opening, so the credits can be seen scrolling on from 2 and coming back to 2
		// on Escape.
		credits.CurrentScroll = 2f;
		Tap(m.MainDialog["4.About"]);
		Run(1f);
		Assert.InRange(credits.CurrentScroll, 2.4f, 3f);
		Key(KeyCode.Escape);
		Assert.Equal(2f, credits.CurrentScroll);

		Tap(m.MainDialog["5.MoreGames"]);
		Assert.Contains(Social.ReportedProgress, p => p.id == "sailboat.pro.moregames");
		Assert.Equal(m.URLHomepage, Application.lastOpenedURL);
		PlayerPrefs.SetInt("PlayerXP", 120);
		Tap(m.MainDialog["2.Ranking"]);
		Assert.Contains((120L, "sailboat.pro.xp"), Social.ReportedScores);
		Assert.Contains((0L, "sailboat.pro.points"), Social.ReportedScores);
	}

	/// <summary>
	/// Builds the menu with the news addresses on a server of the test, and lets the downloads end.
	/// </summary>
	NewsServer News(string version, string texture)
	{
		// The link body is the URL the board should open; the version and texture bodies come from
		// the caller.
		NewsServer server = new NewsServer(new Dictionary<string, string> { { "version", version }, { "news.png", "png" }, { "link", "http://news.example/7" } });
		m = MenuScene.Build();
		m._News._AndroidNewsVersionAdress = server.Url + "version";
		// An empty texture argument leaves the address empty; the third theory row then expects
		// the server to see no request at all.
		m._News._TextureAdressAndroid = texture == "" ? "" : server.Url + texture;
		m._News._AndroidLink = server.Url + "link";
		for (int i = 0; i < 4; i++)
		{
			Engine.WaitForDownloads();
			Run(0.25f);
		}
		return server;
	}

	[Fact]
	public void NewsDownloads_LightsTheExclamation_BoardOpensTheLink()
	{
		SailboatPrefs.PlayerNameEntered = true;
		using (News("7", "news.png"))
		{
			Assert.Equal(7, m._News.NewsVersion);
			// The texture is named after the downloaded file, news.png without its extension.
			Assert.Equal("news", m._News._Board.material.GetTexture("_MainTex").name);
			Assert.True(m._NewsExclamation.active);
			Tap(m.MainDialog["6.News"]);
			// Opening the news stores the seen version, 7, and the exclamation goes off.
			Assert.Equal(7, SecurePrefs.GetInt("NewsIDLoaded", -1));
			Assert.False(m._NewsExclamation.active);
			Tap(m._News._Collider);
			Assert.Equal("http://news.example/7", Application.lastOpenedURL);
		}
	}

	/// <summary>
	/// Rows: a version that isn't a number, a texture path the server answers with 404, and no
	/// texture address at all; only the last expects no failure event.
	/// </summary>
	[Theory]
	[InlineData("seven", "news.png", 1)]
	[InlineData("7", "gone.png", 1)]
	[InlineData("7", "", 0)]
	public void News_BadVersionOrFailedDownloadFails_NoAddressLoadsNothing(string version, string texture, int fails)
	{
		int failed = 0;
		Action onFail = () => failed++;
		IDNews.EventTextureFailDownloaded += onFail;
		try
		{
			using (NewsServer server = News(version, texture))
			{
				Assert.Equal(fails, failed);
				Assert.Equal(-1, m._News.NewsVersion);
				Assert.False(m._NewsExclamation.active);
				if (fails == 0) Assert.Empty(server.Requests);
				Tap(m.MainDialog["6.News"]);
				Tap(m._News._Collider);
				Assert.Null(Application.lastOpenedURL);
			}
		}
		finally
		{
			IDNews.EventTextureFailDownloaded -= onFail;
		}
	}

	/// <summary>
	/// A web server on 127.0.0.1 for at most ten requests: the body of a known path, else 404.
	/// </summary>
	sealed class NewsServer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which the constructor reads back once the
		/// listener has started.
		/// </summary>
		readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
		public readonly List<string> Requests = new List<string>();
		public readonly string Url;

		public NewsServer(Dictionary<string, string> bodies)
		{
			m_Listener.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port + "/";
			Task.Run(() =>
			{
				// Any exception ends the loop quietly, including the one AcceptTcpClient throws
				// once Dispose stops the listener.
				try
				{
					// One connection per request, ten at most; each answer closes its connection.
					for (int i = 0; i < 10; i++)
						using (TcpClient client = m_Listener.AcceptTcpClient())
						using (NetworkStream stream = client.GetStream())
						{
							StreamReader reader = new StreamReader(stream);
							// The path is the request line's second word without its query and
							// leading slash: "GET /news.png?x HTTP/1.1" gives news.png.
							string path = reader.ReadLine().Split(' ')[1].Split('?')[0].TrimStart('/');
							// Skips the header lines up to the blank line that ends them.
							while (!string.IsNullOrEmpty(reader.ReadLine())) { }
							lock (Requests) Requests.Add(path);
							bool found = bodies.TryGetValue(path, out string body);
							byte[] data = Encoding.UTF8.GetBytes(body ?? "");
							// A known path gets 200 and its body, any other path 404 with an empty
							// body.
							stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n"));
							stream.Write(data);
						}
				}
				catch (Exception) { }
			});
		}

		public void Dispose()
		{
			// Stopping the listener ends a pending accept, which lets the background loop finish.
			m_Listener.Stop();
		}
	}
}
