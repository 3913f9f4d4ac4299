// Stand-in for the Unity engine's platform services (Input, Application, Screen, Time, Debug, PlayerPrefs):
// only the members that the game's scripts call. Input is set by the caller; PlayerPrefs live in memory.
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, FlashPlayer, BB10Player }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	/// <summary>The caller sets the held buttons, the tilt and the touches; FrameLoop works out Down and Up.</summary>
	public static class Input {
		public static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> last = new HashSet<string>(), now = new HashSet<string>();
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetButton (string name) { return now.Contains(name); }
		public static bool GetButtonDown (string name) { return now.Contains(name) && !last.Contains(name); }
		public static bool GetButtonUp (string name) { return !now.Contains(name) && last.Contains(name); }
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate;
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log (object message) { System.Console.WriteLine(message); }
		public static void LogError (object message) { System.Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs {
		private static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt (string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static string GetString (string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear(); }
	}
}
