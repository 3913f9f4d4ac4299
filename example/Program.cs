// The start: a console program that does the host's part. It builds a scene, reads an input script (a file or
// standard input) and runs frames on the FrameLoop stand-in, printing after each command what a player would see.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main (string[] args) {
		string scene = args.Length > 0 ? args[0] : "Game";
		// A fixed seed makes each run draw the same random numbers, so a script's output repeats
		// from run to run.
		UnityEngine.Random.InitState(1);
		if (scene == "Box") Scene.BuildBox(); else Scene.BuildGame();
		TextReader input = args.Length > 1 ? File.OpenText(args[1]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Execute(line);
			Console.WriteLine(scene == "Box" ? BoxStatus() : Status());
		}
	}

	public static void Run (int frames) {
		for (int i = 0; i < frames; i++) FrameLoop.Step();
	}

	public static Transform Find (string path) {
		// Splitting only once keeps the rest whole: "UI Root/Shop/Back" gives the root "UI Root"
		// and the child path "Shop/Back" for Transform.Find.
		string[] parts = path.Split('/', 2);
		GameObject root = GameObject.Find(parts[0]);
		// Gives null when no active root has that name or the child path does not match; a path
		// with no slash returns the root itself.
		return root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
	}

	public static void Execute (string line) {
		string[] w = line.Split(' ');
		// rest holds everything after the command word, so names with spaces, such as "Give Up",
		// reach click, look, character and set intact.
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0]) {
			case "run": Run(int.Parse(w[1])); break;
			case "hold":
				Input.held.Add(w[1]);
				Run(int.Parse(w[2]));
				// The key is released and one more frame is run, so the release lands in a frame
				// of its own: "hold Jump 10" runs 11 frames in all.
				Input.held.Remove(w[1]);
				Run(1);
				break;
			case "tilt":
				// Tilting switches the platform to Android and leaves it there; the acceleration
				// is reset after the frames without running another one.
				Application.platform = RuntimePlatform.Android;
				Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0);
				Run(int.Parse(w[2]));
				Input.acceleration = Vector3.zero;
				break;
			case "touch": Touch(new Vector2(float.Parse(w[1]), float.Parse(w[2])), new Vector2(float.Parse(w[3]), float.Parse(w[4])), int.Parse(w[5])); break;
			case "platform": Application.platform = Enum.Parse<RuntimePlatform>(w[1]); break;
			case "click":
				Transform button = Find("UI Root/" + rest);
				// Only a button that is active in the hierarchy is clicked. Its path starts below
				// UI Root and includes the page, as in "click Menu/Play", even though Status lists
				// that button as just [Play].
				if (button && button.gameObject.activeInHierarchy) button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				else Console.WriteLine("No button " + rest + " is shown");
				break;
			case "powerup": Player.main.SetPowerUpMode(w[1], float.Parse(w[2])); break;
			case "revive": Player.main.BeAlive(); break;
			case "giveup":
				Player.main.Dead();
				NavigationButton.PageFunction("GameOver");
				break;
			case "character":
				UserProfile.main.SetItem("Player", rest);
				PlayerSwitcher.UpdateAll();
				break;
			case "set":
				string[] kv = rest.Split('=');
				// Values that parse as integers are stored as numbers and others as text: "set
				// Coins=500" stores 500, while "set Player=Jake" stores the string.
				if (int.TryParse(kv[1], out int number)) UserProfile.main.Set(kv[0], number); else UserProfile.main.SetItem(kv[0], kv[1]);
				break;
			case "pause": SmartTime.pause = w[1] == "on"; break;
			case "mute": AudioLogic.mute = w[1] == "on"; break;
			case "look": Look(Find(rest), ""); break;
			default: Console.WriteLine("Unknown command " + w[0]); break;
		}
	}

	/// <summary>A touch from one screen point to another: Began, Moved for the frames between, then Ended.</summary>
	static void Touch (Vector2 from, Vector2 to, int frames) {
		Application.platform = RuntimePlatform.Android;
		Vector2 last = from;
		// Runs frames + 1 frames. From (0,0) to (100,0) over 2 frames gives Began at (0,0) with
		// delta zero, then Moved at (50,0) and Ended at (100,0), each with delta (50,0).
		for (int i = 0; i <= frames; i++) {
			Vector2 at = from + (to - from) * ((float)i / frames);
			Input.touches = new[] { new UnityEngine.Touch { phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved, position = at, deltaPosition = at - last } };
			last = at;
			Run(1);
		}
		Input.touches = new UnityEngine.Touch[0];
	}

	static void Look (Transform t, string indent) {
		if (t == null) {
			Console.WriteLine("Nothing there");
			return;
		}
		// Position is in world space, and children are listed even when inactive, indented two
		// more spaces per level.
		string line = indent + t.name + " at " + t.position + " yaw " + Yaw(t) + (t.gameObject.activeSelf ? "" : " inactive");
		if (t.GetComponent<AudioSource>()) line += " volume " + t.audio.volume.ToString("0.##") + (t.audio.isPlaying ? " playing" : " paused");
		if (t.GetComponent<Camera>()) line += " fov " + t.camera.fieldOfView.ToString("0.#");
		Console.WriteLine(line);
		foreach (Transform child in t) Look(child, indent + "  ");
	}

	public static string Status () {
		// The page shown is the first child of UI Root whose own active flag is set, taken in
		// child order.
		Transform page = GameObject.Find("UI Root").transform.Cast<Transform>().FirstOrDefault(p => p.gameObject.activeSelf);
		Player p = Player.main;
		string s = "[" + (page ? page.name : "-") + "] " + UserProfile.main.GetPlayerName()
			+ " place " + WaypointSystem.main.GetXPosition().ToString("0.00") + " height " + p.transform.position.y.ToString("0.00")
			+ " speed " + p.GetVelocity().ToString("0.0") + " distance " + p.GetDistance().ToString("0") + " score " + Score.main.Get().ToString("0")
			+ " shot " + CameraLogic.main.currentTarget + " coins " + UserProfile.main.Get("Coins");
		return page ? s + " |" + Widgets(page, "") : s;
	}

	static string Widgets (Transform t, string path) {
		string s = "";
		foreach (Transform child in t) {
			// An inactive widget and everything under it are left out; paths are relative to the
			// page.
			if (!child.gameObject.activeSelf) continue;
			string at = path + child.name;
			// Buttons also carry a UISprite, so the button test must come before the sprite case
			// for them to be listed in brackets. A sprite whose fill is below 1 shows as a
			// percent, so 0.25 prints as 25%.
			if (child.GetComponent<UILabel>()) s += " " + at + " \"" + child.GetComponent<UILabel>().text + "\"";
			else if (child.GetComponent<NavigationButton>() || child.GetComponent<BuyButton>()) s += " [" + at + "]";
			else if (child.GetComponent<UISprite>() is UISprite sprite && sprite) s += " " + at + (sprite.fillAmount < 1 ? " " + (sprite.fillAmount * 100).ToString("0") + "%" : "");
			s += Widgets(child, at + "/");
		}
		return s;
	}

	static string BoxStatus () {
		Transform box = GameObject.Find("Box").transform;
		return "box at " + box.position + " place " + WaypointSystem.main.GetXPosition().ToString("0.00") + " yaw " + Yaw(box);
	}

	static string Yaw (Transform t) {
		// Heading in degrees from the forward vector's x and z: 0 along +z and 90 along +x.
		return (Mathf.Atan2(t.forward.x, t.forward.z) * Mathf.Rad2Deg).ToString("0");
	}
}
