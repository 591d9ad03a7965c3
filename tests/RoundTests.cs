/*
 * Plays rounds on fixed seeds and checks, through printed lines and saved PlayerPrefs, what
 * follows a collision: the retry overlay with its continue choices and countdown, and the end of
 * the game with its high score. It also checks scoring, turn timing and touch control of the
 * camera. toRetry builds the shared starting point with seed 2 in HARD, and a test's own prefs
 * only add to those settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// How a round ends and what the player does then: the retry choices, the end of a game, the
/// quick-solve bonus, a turn made as the wall arrives, and the camera's touch control.
/// </summary>
public class RoundTests {
	/// <summary>HARD, seed 2: the first wall fits (6 points), the second collides.</summary>
	static void toRetry (params string[] prefs) {
		Play.game (2, prefs.Concat (new[] { Play.TutorialSeen, Play.Hard }).ToArray ());
		Play.waitFor ("sound: Fail");
		// 1.5 s after the Fail sound, the retry overlay's EndGame button is up.
		Play.run ("wait 1.5");
		Assert.True (Play.named ("EndGame").activeInHierarchy);
	}

	[Fact]
	public void retryWithNoLifeRefusesThenARewardedAdContinuesWithTheCollidedCubesGone () {
		toRetry ();
		// With no saved Cubelife, the life button only plays CubeLifeEmpty and the overlay stays.
		Assert.Contains ("sound: CubeLifeEmpty", Play.run ("click ContinueLife"));
		Assert.True (Play.named ("EndGame").activeInHierarchy);
		Play.run ("wait 3");
		// The ad choice shows LOADING AD while the timer reads 2, and the rewarded video comes
		// about a second later.
		Assert.Contains ("LOADING AD", Play.run ("click ContinueAd", "show"));
		Assert.Contains ("Timer: 2", Play.run ("show"));
		Assert.Contains ("ad: rewarded video", Play.run ("wait 1.1"));
		Assert.False (Play.named ("RetryOverlay").activeInHierarchy);
		Play.run ("wait 1");
		// After continuing, a single cube is left, no wall is generating, and no interstitial
		// follows.
		Assert.Single (Play.cubes ());
		Assert.False (Play.find<FrontWallSpawnerScript> ().getWallGenerating ());
		Assert.DoesNotContain ("ad: interstitial", Play.run ("wait 3"));
	}

	[Fact]
	public void retryWithACubeLifeSpendsItAndContinues () {
		// One saved life is spent: Cubelife goes to 0 in prefs and on screen, and play goes on
		// without an interstitial.
		toRetry ("Cubelife=1");
		Play.run ("click ContinueLife");
		Assert.False (Play.named ("RetryOverlay").activeInHierarchy);
		Assert.Equal (0, PlayerPrefs.GetInt ("Cubelife"));
		Assert.Contains ("CubeLife: 0", Play.run ("show"));
		Assert.DoesNotContain ("ad: interstitial", Play.run ("wait 6"));
		Assert.False (Play.find<FrontWallSpawnerScript> ().getWallGenerating ());
	}

	[Fact]
	public void theCountdownEndsTheGameKeepingTheHighScoreAndTheMenuPulsesIt () {
		toRetry ();
		// Left alone, the timer reads 3 after 2 s, and within 3.1 s more the game ends with an
		// interstitial; the 6 points become the saved Score, which the menu flashes.
		Assert.Contains ("Timer: 3", Play.run ("wait 2", "show"));
		string end = Play.run ("wait 3.1");
		Assert.Contains ("ad: interstitial", end);
		Assert.Equal (6, PlayerPrefs.GetInt ("Score"));
		string menu = Play.run ("wait 3", "show");
		Assert.Contains ("scene: MainMenu", end + menu);
		Assert.Contains ("Score: 6", menu);
		Assert.Contains ("sound: HighScoreFlash", menu);
	}

	[Fact]
	public void endingBelowTheHighScoreKeepsItAndReportsNothing () {
		toRetry ("Score=100");
		// 6 is below the saved 100, so Score stays, there is no flash, and no score reaches the
		// leaderboard.
		Play.run ("click EndGame", "wait 4");
		Assert.Equal (100, PlayerPrefs.GetInt ("Score"));
		Assert.DoesNotContain ("HighScoreFlash", Play.run ("wait 2"));
		Assert.Contains ("leaderboard: no scores", Play.run ("click Leaderboard"));
	}

	[Fact]
	public void aWallSolvedWithinFiveSecondsEarnsTheQuickSolveBonus () {
		Play.game (1, Play.TutorialSeen, Play.Hard);
		// A second of Boost brings the wall in within five seconds, and the score reads 11 with
		// the +5 included.
		Play.run ("wait 0.5", "press Boost", "wait 1", "release Boost");
		string shown = Play.run ("wait 2", "show");
		Assert.Contains ("QuickSolveScoreUp: +5 QUICKSOLVE!", shown);
		Assert.Contains ("Score: 11", shown);
	}

	[Fact]
	public void aTurnMadeAsTheWallArrivesEndsBeforeTheCheckAndDoesNotBlockTheNextTurn () {
		Play.game (1, Play.TutorialSeen, Play.Hard);
		// Steps about one 60 Hz frame at a time until getDistance is at most 1.01, then turns.
		while (Play.wallZ () > 1.01f) {
			Play.run ("wait 0.0167");
		}
		string round = Play.run ("click RollLeft") + Play.waitFor ("sound: CubeAdd");
		// Rotate must come before Success, so the turn ended before the check.
		Assert.InRange (round.IndexOf ("sound: Rotate"), 0, round.IndexOf ("sound: Success"));
		Play.run ("wait 1");
		// A second later the controller is no longer rotating, and a new turn plays its sound.
		Assert.False (Play.find<PlayerController> ().getIsRotating ());
		Assert.Contains ("sound: Rotate", Play.run ("click RollLeft", "wait 0.1"));
	}

	[Fact]
	public void oneFingerPansWithinBoundsTwoPinchTheZoomAndAButtonFingerDoesNotPan () {
		Play.game (1, Play.TutorialSeen);
		// An 81 px drag puts the camera at x -2; a 519 px further drag stops at the bound of -5.
		Assert.Contains ("camera: (-2, 0, -7) fov 60\n", Play.run ("touch 1 400 900", "wait 0.05", "touch 1 481 900", "wait 0.05", "show"));
		Assert.Contains ("camera: (-5, 0, -7) fov 60\n", Play.run ("touch 1 1000 900", "wait 0.05", "lift 1", "wait 0.05", "show"));

		// Two fingers going from 900 to 450 px apart give fov 105, 10 px apart caps it at 120, and
		// 900 apart returns it to 60.
		Assert.Contains ("camera: (-5, 0, -7) fov 105\n", Play.run ("touch 1 100 900", "touch 2 1000 900", "wait 0.05", "touch 2 550 900", "wait 0.05", "show"));
		Assert.Contains ("camera: (-5, 0, -7) fov 120\n", Play.run ("touch 2 110 900", "wait 0.05", "show"));
		Assert.Contains ("camera: (-5, 0, -7) fov 60\n", Play.run ("touch 2 1000 900", "wait 0.05", "lift 1", "lift 2", "wait 0.05", "show"));

		// A finger down before a button click does not pan even as it moves; once it lifts, a new
		// finger pans x from -5 to -3 for 81 px.
		Assert.Contains ("camera: (-5, 0, -7) fov 60\n", Play.run ("touch 3 500 900", "click PitchUp", "touch 3 700 900", "wait 0.05", "show"));
		Assert.Contains ("camera: (-3, 0, -7) fov 60\n", Play.run ("lift 3", "wait 0.1", "touch 4 581 900", "wait 0.05", "touch 4 500 900", "wait 0.05", "show"));
	}
}
