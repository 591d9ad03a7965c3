using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is one world per process: tests take turns.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the host afresh as its Main does, on a settings file of the tests' own and with Random
/// seeded, runs its commands and returns what it printed.
/// </summary>
static class Play {
	public const string Hard = "GMode=1";
	public const string TutorialSeen = "Firstrun=1";
	static readonly string prefsPath = Path.Combine (Path.GetTempPath (), "playerprefs-tests-" + Environment.ProcessId + ".txt");
	static StringWriter output = new StringWriter ();

	/// <summary>Starts on these saved settings (key=value lines).</summary>
	public static string start (int seed, params string[] prefs) {
		File.WriteAllLines (prefsPath, prefs);
		return restart (seed);
	}

	/// <summary>Starts again on the settings file as the last run left it.</summary>
	public static string restart (int seed = 1) {
		Environment.SetEnvironmentVariable ("PLAYER_PREFS", prefsPath);
		Engine.reset ();
		UnityEngine.Random.InitState (seed);
		output = new StringWriter ();
		Engine.output = output;
		Program.start ();
		return output.ToString ();
	}

	/// <summary>Started and in the menu, taking clicks.</summary>
	public static string menu (int seed, params string[] prefs) {
		return start (seed, prefs) + run ("wait 2.6");
	}

	/// <summary>In a game, one second after the camera's switch.</summary>
	public static string game (int seed, params string[] prefs) {
		return menu (seed, prefs) + run ("click Start", "wait 2");
	}

	public static string run (params string[] commands) {
		int from = output.GetStringBuilder ().Length;
		foreach (string command in commands) {
			Program.run (command);
		}
		string printed = output.ToString ().Substring (from);
		Assert.DoesNotContain ("exception:", printed);
		return printed;
	}

	/// <summary>Runs half seconds until the line is printed.</summary>
	public static string waitFor (string line, float seconds = 60f) {
		string printed = "";
		for (float t = 0; t < seconds && !printed.Contains (line); t += 0.5f) {
			printed += run ("wait 0.5");
		}
		Assert.Contains (line, printed);
		return printed;
	}

	public static GameObject named (string name) {
		return Engine.liveObjects ().Find (o => o.name == name);
	}

	public static T find<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	public static Vector3[] cubes () {
		return Engine.liveObjects ().Where (o => o.tag == "Player" && o.activeInHierarchy).Select (o => o.transform.position).ToArray ();
	}

	public static float wallZ () {
		return find<FrontWallSpawnerScript> ().getDistance ();
	}
}
