// Stand-in for the Unity engine (not Unity's code): PlayerPrefs in a text file, touches from the
// host's fingers, the screen, the application, the log, and Social as a sign-in and leaderboard
// stand-in that keeps scores in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity, which writes PlayerPrefs to disk on Save or on quit, this stub rewrites the
	/// whole file on every SetInt.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> values;

		static string path {
			get { return Environment.GetEnvironmentVariable ("PLAYER_PREFS") ?? "playerprefs.txt"; }
		}

		static void load () {
			if (values != null) return;
			values = new Dictionary<string, int> ();
			if (!File.Exists (path)) return;
			foreach (string line in File.ReadAllLines (path)) {
				string[] parts = line.Split ('=');
				if (parts.Length == 2 && int.TryParse (parts [1], out int value)) values [parts [0]] = value;
			}
		}

		static void save () {
			File.WriteAllLines (path, values.Select (pair => pair.Key + "=" + pair.Value));
		}

		internal static void reload () {
			values = null;
		}

		public static int GetInt (string key) {
			return GetInt (key, 0);
		}

		public static int GetInt (string key, int defaultValue) {
			load ();
			return values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			load ();
			values [key] = value;
			save ();
		}

	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		class Finger {
			public int id;
			public Vector2 position;
			public Vector2 lastPosition;
			public bool newFlag = true;
			public bool liftedFlag;
			public bool endedFlag;
		}

		static readonly List<Finger> fingers = new List<Finger> ();
		static readonly List<Touch> touches = new List<Touch> ();

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch (int index) {
			return touches [index];
		}

		/// <summary>Puts finger id down at screen pixel x, y, or moves it there.</summary>
		public static void putFinger (int id, float x, float y) {
			Finger finger = fingers.Find (f => f.id == id && !f.liftedFlag);
			if (finger == null) fingers.Add (finger = new Finger { id = id });
			finger.position = new Vector2 (x, y);
		}

		public static void liftFinger (int id) {
			Finger finger = fingers.Find (f => f.id == id && !f.liftedFlag);
			if (finger != null) finger.liftedFlag = true;
		}

		internal static void reset () {
			fingers.Clear ();
			touches.Clear ();
		}

		/// <summary>Began on the first frame down, Moved or Stationary after, Ended the frame after it lifts.</summary>
		internal static void beginFrame () {
			fingers.RemoveAll (f => f.endedFlag);
			touches.Clear ();
			foreach (Finger f in fingers) {
				TouchPhase phase = f.liftedFlag ? TouchPhase.Ended : f.newFlag ? TouchPhase.Began
					: f.position != f.lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
				f.endedFlag = f.liftedFlag;
				f.newFlag = false;
				f.lastPosition = f.position;
				touches.Add (new Touch { fingerId = f.id, position = f.position, phase = phase });
			}
		}
	}

	public static class Screen {
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;

		public static void SetResolution (int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			Engine.print ("resolution: " + width + "x" + height);
		}
	}

	public static class SystemInfo {
		public static bool supportsImageEffects {
			get { return true; }
		}
	}

	public static class Application {
		/// <summary>
		/// This stub only prints the link, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL (string url) {
			Engine.print ("url: " + url);
		}

		/// <summary>
		/// This stub prints and sets a flag, unlike Unity, which ends the player.
		/// </summary>
		public static void Quit () {
			Engine.print ("quit");
			Engine.quitFlag = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Engine.print ("log: " + message);
		}

		public static void LogWarning (object message) {
			Engine.print ("warning: " + message);
		}
	}

	public class LocalUser {
		/// <summary>
		/// This stub calls back at once with success and does no sign-in, unlike Unity, where the
		/// platform's sign-in decides the result.
		/// </summary>
		public void Authenticate (Action<bool> callback) {
			callback (true);
		}
	}

	public static class Social {
		static readonly SortedDictionary<string, long> boards = new SortedDictionary<string, long> ();

		public static LocalUser localUser { get; private set; } = new LocalUser ();

		internal static void reset () {
			boards.Clear ();
			localUser = new LocalUser ();
		}

		/// <summary>Keeps the best score reported to each board.</summary>
		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (!boards.TryGetValue (board, out long best) || score > best) boards [board] = score;
			callback (true);
		}

		public static void ShowLeaderboardUI () {
			Engine.print ("leaderboard:" + (boards.Count == 0 ? " no scores" : string.Concat (boards.Select (pair => " " + pair.Key + " " + pair.Value))));
		}
	}
}
