using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of a game. In HARD with seed 2 the first wall fits and the second collides when the
/// player does nothing; with seed 15 the first five fit.
/// </summary>
public class GameTests {
	/// <summary>HARD, seed 2: past the first wall, with the second one built around two cubes.</summary>
	static void toSecondWall () {
		Play.game (2, Play.TutorialSeen, Play.Hard);
		Play.waitFor ("sound: CubeAdd");
		Play.run ("wait 1");
	}

	/// <summary>
	/// A quarter turn about axis; sign picks the direction. Example: about 'z' with sign 1, (1, 0,
	/// 0) gives (0, 1, 0); about 'y', (1, 0, 0) gives (0, 0, -1).
	/// </summary>
	static Vector3 turned (Vector3 p, char axis, int sign) {
		return axis == 'z' ? new Vector3 (-sign * p.y, sign * p.x, p.z)
			: axis == 'y' ? new Vector3 (sign * p.z, p.y, -sign * p.x)
			: new Vector3 (p.x, -sign * p.z, sign * p.y);
	}

	/// <summary>
	/// Either direction passes, since only the axis and the quarter are checked. Vector3.Equals
	/// compares exactly, so each turn and its undo must land bit for bit on grid values, not just
	/// within 1e-5.
	/// </summary>
	[Fact]
	public void theSixButtonsTurnTheClusterAQuarterAboutItsAxesOntoTheGrid () {
		toSecondWall ();
		foreach (var (button, back, axis) in new[] { ("RollLeft", "RollRight", 'z'), ("YawLeft", "YawRight", 'y'), ("PitchUp", "PitchDown", 'x') }) {
			Vector3[] before = Play.cubes ();
			Assert.Contains ("sound: Rotate", Play.run ("click " + button, "wait 0.1"));
			Vector3[] after = Play.cubes ();
			Assert.True (new[] { 1, -1 }.Any (sign => before.Select (p => turned (p, axis, sign)).SequenceEqual (after)), button + " turned " + string.Join (" ", before) + " to " + string.Join (" ", after));
			Play.run ("click " + back, "wait 0.1");
			Assert.Equal (before, Play.cubes ());
		}
	}

	[Fact]
	public void landingLightsFollowTheCubesAfterATurnOnTheWall () {
		toSecondWall ();
		Play.run ("click YawLeft", "wait 0.1");
		GameObject[] lights = Engine.liveObjects ().Where (o => o.name == "LandingLight(Clone)" && o.activeInHierarchy).ToArray ();
		// Lights are matched to cubes in the same order, and their x and y must equal the cubes'
		// exactly.
		Assert.Equal (Play.cubes ().Select (p => (p.x, p.y)), lights.Select (l => (l.transform.position.x, l.transform.position.y)));
		Assert.All (lights, l => Assert.Equal (Play.wallZ (), l.transform.position.z));
	}

	/// <summary>
	/// Score 6 is the cube's +1 plus the +5 perfect-fit bonus.
	/// </summary>
	[Fact]
	public void aFitOpensTheWallAndGrowsTheClusterACollisionReddensShakesAndOffersRetry () {
		Play.game (2, Play.TutorialSeen, Play.Hard);
		Assert.Matches (@"wall: z [\d.]+ hole \(0, 0\)\n", Play.run ("wait 1", "show"));
		string fit = Play.waitFor ("sound: CubeAdd");
		Assert.Contains ("sound: Success", fit);
		Assert.Contains ("anim CubeScoreUp: CubeScoreUpSuccessAnim", fit);
		string shown = Play.run ("wait 1", "show");
		Assert.Contains ("Walls: x1", shown);
		Assert.Contains ("CubeScoreUp: +1 ", shown);
		Assert.Contains ("PerfectFitScoreUp: +5 PERFECT FIT!", shown);
		Assert.Contains ("Score: 6", shown);
		Assert.Equal (2, Play.cubes ().Length);

		// The wall's hole is the footprint of a turned copy of the cluster.
		FrontWallSpawnerScript fws = Play.find<FrontWallSpawnerScript> ();
		Vector3[] copy = fws.playerCubePositionsList.Take (fws.getPlayerCubePositionsListCurrIndex ()).Select (o => o.transform.position).ToArray ();
		// A turn about the origin keeps each cube's length, so the sorted lengths match whichever
		// pose the copy has.
		Assert.Equal (Play.cubes ().Select (p => p.magnitude).OrderBy (m => m), copy.Select (p => p.magnitude).OrderBy (m => m));
		// The hole is the distinct x, y footprint, sorted by x and then y, the same order as the
		// shown wall.
		string hole = string.Join (" ", copy.Select (p => new Vector2 (p.x, p.y)).Distinct ().OrderBy (p => p.x).ThenBy (p => p.y));
		Assert.Contains ("hole " + hole + "\n", shown);

		Assert.Contains ("camera: (0, 0, -7) fov 60\n", shown);
		Assert.Contains ("sound: Fail", Play.waitFor ("anim FailFlash: FailFlashAnim"));
		string clash = Play.run ("show");
		Assert.DoesNotContain ("camera: (0, 0, -7) fov 60\n", clash);
		// The shake moves the camera off (0, 0, -7) by more than 0.001 and less than 0.36; half a
		// second later it is back.
		Assert.InRange ((CameraController.instance.transform.position - new Vector3 (0, 0, -7)).magnitude, 0.001f, 0.36f);
		Assert.Matches (@"cubes: [^\n]*\) Collision", clash);
		Assert.Contains (Engine.liveObjects (), o => o.tag == "FrontWall" && o.GetComponent<Renderer> ().material.name == "Collision");
		Assert.Contains ("camera: (0, 0, -7) fov 60\n", Play.run ("wait 0.5", "show"));
		Play.run ("wait 1");
		Assert.True (Play.named ("EndGame").activeInHierarchy);
		Assert.True (Play.named ("RetryOverlay").activeInHierarchy);
		Assert.Contains ("Walls: x1", Play.run ("show"));
	}

	[Fact]
	public void everyFifthWallTurnsDisablesAutoSolveAndGivesTheWallBonusALifeAndALevel () {
		Play.game (15, Play.TutorialSeen, Play.Hard);
		// The fifth wall is turned as it comes, so the shown wall changes between two shows 0.4 s
		// apart.
		Assert.Contains ("sound: WallRotate", Play.waitFor ("sound: Wall5Alert", 80));
		Assert.Contains ("click AutoSolve refused: not interactable", Play.run ("click AutoSolve"));
		string before = Play.run ("show");
		Assert.NotEqual (before.Split ("wall:") [1], Play.run ("wait 0.4", "show").Split ("wall:") [1]);
		Assert.Contains ("sound: SuccessWall5", Play.waitFor ("sound: CubeAdd"));
		string shown = Play.run ("wait 1.5", "show");
		Assert.Contains ("Walls: x5", shown);
		Assert.Contains ("WallBonusScoreUp: +5 WALL BONUS!", shown);
		Assert.Contains ("MultiplierScoreUp: x2 MULTIPLIER!", shown);
		Assert.Contains ("LevelUpText: Level 2!", shown);
		Assert.Contains ("CubeLife: 1", shown);
		Assert.Equal (1, PlayerPrefs.GetInt ("Cubelife"));
		Assert.Equal (2, GameMgr.instance.getLevel ());
		Assert.True (Play.named ("AutoSolve").GetComponent<Button> ().interactable);
	}

	[Fact]
	public void autoSolvePutsTheClusterInTheHolesPoseThenCoolsDown () {
		toSecondWall ();
		FrontWallSpawnerScript fws = Play.find<FrontWallSpawnerScript> ();
		Assert.Contains ("sound: AutoSolve", Play.run ("click AutoSolve"));
		Assert.Equal (fws.playerCubePositionsList.Take (2).Select (o => o.transform.position), Play.cubes ());
		Assert.Contains ("sound: Success", Play.waitFor ("sound: CubeAdd"));
		Assert.Contains ("click AutoSolve refused: not interactable", Play.run ("click AutoSolve"));
		Assert.Contains ("sound: PowerUpReset", Play.waitFor ("sound: PowerUpReset", 14));

		Play.game (1, Play.TutorialSeen);
		Play.run ("wait 0.5", "click AutoSolve", "wait 30");
		Assert.False (Play.named ("AutoSolve").GetComponent<Button> ().interactable);
		Assert.Contains ("sound: PowerUpReset", Play.waitFor ("sound: PowerUpReset", 31));
	}

	[Fact]
	public void timeWarpSlowsTheWallCountsTenDownThenCoolsDown () {
		Play.game (1, Play.TutorialSeen, Play.Hard);
		Play.run ("wait 1", "click TimeWarp");
		// The comparison uses 3 decimals, so any scale that rounds to 0.100 passes.
		Assert.Equal (0.1f, Time.timeScale, 3);
		Assert.True (CameraController.instance.GetComponent<AudioLowPassFilter> ().enabled);
		float z = Play.wallZ ();
		Assert.Contains ("TimeWarp: 10", Play.run ("show"));
		Play.run ("wait 1");
		// At a scale of 0.1 the wall moves only 0.1 to 0.6 in one second.
		Assert.InRange (z - Play.wallZ (), 0.1f, 0.6f);
		string counted = "";
		for (int i = 0; i < 11; i++) {
			counted += Play.run ("wait 1", "show");
		}
		int[] shown = Regex.Matches (counted, @"TimeWarp: (\d+)\n").Select (m => int.Parse (m.Groups [1].Value)).ToArray ();
		// Eleven one-second waits must give at least nine readings that start below 10 and end at
		// 0.
		Assert.True (shown.Length >= 9 && shown [0] < 10 && shown.Last () == 0, string.Join (" ", shown));
		// OrderByDescending is a stable sort, so this holds only if the readings never rise.
		Assert.Equal (shown.OrderByDescending (n => n), shown);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (CameraController.instance.GetComponent<AudioLowPassFilter> ().enabled);
		Assert.Contains ("click TimeWarp refused: not interactable", Play.run ("click TimeWarp"));
		Play.waitFor ("sound: PowerUpReset", 15);
		Assert.Contains ("anim TimeWarpFlashText: TimeWarpFlashTextAnim", Play.run ("click TimeWarp"));
	}

	[Fact]
	public void pushSpendsACubeLifeToPushTheWallBack () {
		Play.game (1, Play.TutorialSeen, "Cubelife=1");
		Play.run ("click PitchUp", "wait 0.5", "click PitchUp", "wait 0.5");
		float z = Play.wallZ ();
		Assert.Contains ("sound: WallPush", Play.run ("click Push", "wait 0.5"));
		// The push moves the wall back by 12 to 13.
		Assert.InRange (Play.wallZ () - z, 12f, 13f);
		Assert.Equal (0, PlayerPrefs.GetInt ("Cubelife"));
		Assert.Contains ("CubeLife: 0", Play.run ("show"));
		Assert.Contains ("sound: CubeLifeEmpty", Play.run ("click Push"));
	}

	[Fact]
	public void boostSpeedsTheWallAndWarpsTheCameraWhileHeld () {
		Play.game (1, Play.TutorialSeen, Play.Hard);
		Play.run ("wait 1");
		float z = Play.wallZ ();
		Play.run ("press Boost", "wait 0.2");
		// Held for 0.2 s, the boost moves the wall 9 to 11 units.
		Assert.InRange (z - Play.wallZ (), 9f, 11f);
		Assert.True (CameraController.instance.Warp.GetComponent<ParticleSystem> ().isPlaying);
		Assert.Matches (@"camera: \(0, 0, -7\) fov (6[1-9]|[7-9]\d|1\d\d)", Play.run ("show"));
		Play.run ("release Boost");
		Assert.False (CameraController.instance.Warp.GetComponent<ParticleSystem> ().isPlaying);
		z = Play.wallZ ();
		Play.run ("wait 0.5");
		// Without boost the wall moves 1.5 in 0.5 s, 3 units a second, checked to 2 decimals.
		Assert.Equal (z - 1.5f, Play.wallZ (), 2);
		Assert.Contains ("camera: (0, 0, -7) fov 60\n", Play.run ("show"));
	}

	[Fact]
	public void pauseFreezesTheWallTheTimerAndTheBackgroundAndShowsItsOverlay () {
		Play.game (1, Play.TutorialSeen, Play.Hard);
		Play.run ("wait 1", "click Pause");
		foreach (string name in new[] { "DarkOverlay", "Gfx", "Audio", "Home", "Help" }) {
			Assert.True (Play.named (name).activeInHierarchy, name);
		}
		float z = Play.wallZ ();
		float timer = Play.named ("QuickSolveTimer").GetComponent<Slider> ().value;
		Vector3[] debris = Play.find<DebrisFieldScript> ().debrisCubeList.Select (o => o.transform.position).ToArray ();
		Play.run ("wait 1");
		Assert.Equal (z, Play.wallZ ());
		// Only the debris that existed before the pause is compared, since the list may have
		// grown.
		Assert.Equal (debris, Play.find<DebrisFieldScript> ().debrisCubeList.Take (debris.Length).Select (o => o.transform.position));
		Assert.Equal (timer, Play.named ("QuickSolveTimer").GetComponent<Slider> ().value);
		Play.run ("click Pause", "wait 0.5");
		Assert.False (Play.named ("DarkOverlay").activeInHierarchy);
		Assert.True (Play.wallZ () < z);
	}
}
