using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's game scene, built once for the test run as the game never reloads it. Each test
/// starts from a fresh profile and plays through the example's own commands.
/// </summary>
public static class Game {
	static Game () {
		UnityEngine.Random.InitState(1);
		Scene.BuildGame();
		Program.Run(1);
	}

	public static void FreshProfile (string character = "Skater") {
		SmartTime.pause = false;
		Input.held.Clear();
		Input.touches = new UnityEngine.Touch[0];
		Application.platform = RuntimePlatform.LinuxPlayer;
		PlayerPrefs.DeleteAll();
		UserProfile.main.SetItem("Player Can Boost", "true");
		Do("character " + character);
		NavigationButton.PageFunction("Menu");
		Program.Run(1);
	}

	/// <summary>A fresh profile, then Play from the menu.</summary>
	public static Player NewRun (string character = "Skater") {
		FreshProfile(character);
		Do("click Menu/Play");
		return Player.main;
	}

	public static void Do (string command) { Program.Execute(command); }

	/// <summary>What the game logs (sounds, analytics, ads, swipes) while the commands run.</summary>
	public static string Log (params string[] commands) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			foreach (string c in commands) Do(c);
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	public static string Page () { return Program.Status().Split(']')[0].TrimStart('['); }
}
