// Plain stand-in for the Unity engine: Time, Input (with host-side setters), Screen, Application, Debug, PlayerPrefs, WWW and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		public static float time => (float)s_Time;
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static void Advance(float dt) { frameCount++; deltaTime = dt * timeScale; s_Time += deltaTime; realtimeSinceStartup += dt; }
		internal static void ResetAll() { s_Time = 0; deltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this() { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Unity's reads plus setters for the host (not Unity API), called before a frame. The "this frame" state (keys and
	/// mouse buttons down or up, inputString, axes named "Mouse ...") is cleared at the end of Engine.Step.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";
		public static int touchCount => s_Touches.Length;
		public static Touch GetTouch(int index) => s_Touches[index];
		public static bool anyKeyDown => s_Down.Count > 0;
		public static bool GetKey(KeyCode key) => s_Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;

		// ---- host side ----
		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		/// <summary>A change is a down (or up) this frame.</summary>
		public static void SetMouseButton(int button, bool down) { if (down) PressKey(KeyCode.Mouse0 + button); else ReleaseKey(KeyCode.Mouse0 + button); }
		/// <summary>Down this frame, then held until ReleaseKey.</summary>
		public static void PressKey(KeyCode key) { if (s_Held.Add(key)) s_Down.Add(key); }
		/// <summary>Up this frame.</summary>
		public static void ReleaseKey(KeyCode key) { if (s_Held.Remove(key)) s_Up.Add(key); }
		/// <summary>Axes named "Mouse ..." last one frame; others keep the value until set again.</summary>
		public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
		/// <summary>Text typed for the next frame (inputString).</summary>
		public static void Type(string text) => inputString += text;
		/// <summary>The touches seen until set again.</summary>
		public static void SetTouches(params Touch[] touches) => s_Touches = (Touch[])(touches ?? new Touch[0]).Clone();

		internal static void EndFrame()
		{
			s_Down.Clear(); s_Up.Clear(); inputString = "";
			foreach (var k in new List<string>(s_Axes.Keys)) if (k.StartsWith("Mouse ", StringComparison.Ordinal)) s_Axes.Remove(k);
		}
		internal static void ResetAll() { s_Held.Clear(); s_Axes.Clear(); EndFrame(); s_Touches = new Touch[0]; mousePosition = Vector3.zero; }
	}

	/// <summary>Set by the host (default 960x640).</summary>
	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
		internal static void ResetAll() { width = 960; height = 640; showCursor = true; lockCursor = false; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>OpenURL, LoadLevel and Quit print a line and keep the last value for the host to read; the host loads the scene.</summary>
	public static class Application
	{
		/// <summary>Default: Data under the current directory.</summary>
		public static string dataPath { get; set; }
		public static string persistentDataPath { get; set; }
		public static bool isEditor { get; set; }
		/// <summary>The host always plays.</summary>
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability { get; set; }
		public static string lastOpenedURL { get; private set; }
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get; private set; }
		public static bool isQuitting { get; private set; }
		static Application() => ResetAll();
		public static void OpenURL(string url) { lastOpenedURL = url; Console.WriteLine("OpenURL: " + url); }
		/// <summary>Not Unity API: the level that LoadLevel(string) asked for since the host last took it, or null.</summary>
		public static string TakeLevelToLoad() { var name = s_LevelToLoad; s_LevelToLoad = null; return name; }
		static string s_LevelToLoad;
		public static void LoadLevel(string name) { loadedLevelName = s_LevelToLoad = name; loadedLevel = -1; Console.WriteLine("LoadLevel: " + name); }
		public static void LoadLevel(int index) { loadedLevel = index; loadedLevelName = null; Console.WriteLine("LoadLevel: " + index); }
		public static void Quit() { isQuitting = true; Console.WriteLine("Quit"); }
		internal static void ResetAll()
		{
			dataPath = Path.Combine(Environment.CurrentDirectory, "Data");
			persistentDataPath = Path.Combine(Environment.CurrentDirectory, "PersistentData");
			isEditor = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			lastOpenedURL = s_LevelToLoad = null; loadedLevelName = ""; loadedLevel = 0; isQuitting = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>In memory; cleared by Engine.Reset.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) => s_Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => s_Values[key] = value;
		public static void SetFloat(string key, float value) => s_Values[key] = value;
		public static void SetString(string key, string value) => s_Values[key] = value;
		public static bool HasKey(string key) => s_Values.ContainsKey(key);
		public static void DeleteKey(string key) => s_Values.Remove(key);
		public static void DeleteAll() => s_Values.Clear();
		public static void Save() { }
	}

	/// <summary>
	/// file:// is read from disk at once (a query string is ignored); http(s):// is fetched in the background through one
	/// HttpClient (Engine.WaitForDownloads waits for it). A coroutine that yields it resumes once isDone.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();
		static readonly List<Task> s_Pending = new List<Task>();
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;

		public string url { get; }
		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				lock (s_Pending) s_Pending.Add(Fetch());
				return;
			}
			string path = Uri.UnescapeDataString(Strip(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url));
			if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
			try { m_Bytes = File.ReadAllBytes(path); }
			catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
			m_Done = true;
		}
		static string Strip(string s) { int q = s.IndexOf('?'); return q >= 0 ? s.Substring(0, q) : s; }
		async Task Fetch()
		{
			try
			{
				using var response = await s_Http.GetAsync(url).ConfigureAwait(false);
				if (response.IsSuccessStatusCode) m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				else m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { m_Error = e.Message; }
			finally { m_Done = true; }
		}
		internal static void WaitAll(int timeoutMs)
		{
			Task[] tasks;
			lock (s_Pending) { tasks = s_Pending.ToArray(); s_Pending.Clear(); }
			Task.WaitAll(tasks, timeoutMs);
		}

		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : 0f;
		/// <summary>Null on success; a message for a missing file, a failed request or a status that is not a success.</summary>
		public string error => m_Done ? m_Error : null;
		public byte[] bytes => m_Done && m_Bytes != null ? m_Bytes : new byte[0];
		public string text { get { var b = bytes; int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0; return System.Text.Encoding.UTF8.GetString(b, bom, b.Length - bom); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(Strip(url)) }; t.LoadImage(bytes); return t; } }
		/// <summary>A clip named after the file, or null when loading failed.</summary>
		public AudioClip audioClip => m_Done && m_Bytes != null ? AudioClip.Create(Path.GetFileNameWithoutExtension(Strip(url)), 0, 1, 44100, false, false) : null;
		/// <summary>Lets the downloaded bytes go.</summary>
		public void Dispose() => m_Bytes = null;
	}

	public sealed class LocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get; set; } = "Player";
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("Social: Authenticate " + userName);
			callback?.Invoke(true);
		}
	}

	/// <summary>Game Center stands in as a record: what is reported is kept and printed, and each callback gets true.</summary>
	public static class Social
	{
		public static readonly List<(string id, double progress)> ReportedProgress = new List<(string id, double progress)>();
		public static readonly List<(long score, string board)> ReportedScores = new List<(long score, string board)>();
		public static int AchievementsUIShown { get; private set; }
		public static int LeaderboardUIShown { get; private set; }
		public static LocalUser localUser { get; private set; } = new LocalUser();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			ReportedProgress.Add((achievementID, progress));
			Console.WriteLine("Social: ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores.Add((score, board));
			Console.WriteLine("Social: ReportScore " + score + " " + board);
			callback?.Invoke(true);
		}
		public static void ShowAchievementsUI() { AchievementsUIShown++; Console.WriteLine("Social: ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { LeaderboardUIShown++; Console.WriteLine("Social: ShowLeaderboardUI"); }
		internal static void ResetAll() { ReportedProgress.Clear(); ReportedScores.Clear(); AchievementsUIShown = LeaderboardUIShown = 0; localUser = new LocalUser(); }
	}
}
