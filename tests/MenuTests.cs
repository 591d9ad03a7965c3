using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the start, the menu and its settings.</summary>
public class MenuTests {
	[Fact]
	public void startUpWaitsInPreloadThenTheMenuTakesClicksOnlyAfterItsFadeIn () {
		Assert.Contains ("scene: Preload", Play.start (1));
		// Preload holds for 1.45 s; 0.1 s more, 1.55 s in all, reaches MainMenu and starts its
		// fade-in.
		Assert.DoesNotContain ("scene: MainMenu", Play.run ("wait 1.45"));
		string menu = Play.run ("wait 0.1");
		Assert.Contains ("scene: MainMenu", menu);
		Assert.Contains ("anim MainMenuCanvas: CanvasAnimFadeIn", menu);
		// Clicks are refused while the canvas fades in; a second later the same click goes through
		// and turns the level to HARD.
		Assert.Contains ("click Level refused: its canvas takes no clicks", Play.run ("click Level"));
		Assert.Contains ("Level: HARD", Play.run ("wait 1", "click Level", "show"));
	}

	[Fact]
	public void menuShowsTheCubeLivesAndCountsTheHighScoreUp () {
		Play.start (1, "Cubelife=3", "Score=120");
		// At 1.55 s the score text is still counting, strictly between 0 and 120, and 1.5 s later
		// it has reached the saved 120.
		string counting = Play.run ("wait 1.55", "show");
		Assert.Contains ("CubeLifeText: 3", counting);
		Assert.InRange (int.Parse (Regex.Match (counting, @"Score: (\d+)").Groups [1].Value), 1, 119);
		string counted = Play.run ("wait 1.5", "show");
		Assert.Contains ("Score: 120", counted);
		// A score that was already saved brings no HighScoreFlash.
		Assert.DoesNotContain ("HighScoreFlash", counted);
	}

	[Fact]
	public void startSwitchesToTheGameAndHomeGoesBackWithEachMusic () {
		// TutorialSeen keeps the tutorial from pausing this first game.
		Play.menu (1, Play.TutorialSeen);
		string start = Play.run ("click Start", "wait 1.2");
		Assert.Contains ("anim Main Camera: CameraSwitchSceneAnim", start);
		Assert.Contains ("scene: MainGame", start);
		Assert.Contains ("sound: MainGameMusic", Play.run ("wait 1"));
		// Once in MainGame, the menu's Start button no longer exists.
		Assert.Contains ("click Start refused: no such object", Play.run ("click Start"));
		// Home is reached from the pause panel, and leaving must also clear the paused state, as
		// the last assert checks.
		string home = Play.run ("click Pause", "click Home", "wait 1.2");
		Assert.Contains ("anim Main Camera: CameraSwitchSceneAnim2", home);
		Assert.Contains ("scene: MainMenu", home);
		Assert.Contains ("sound: MainMenuMusic", Play.run ("wait 1"));
		Assert.False (GameMgr.instance.pausedStateFlag);
	}

	[Fact]
	public void levelTogglesAndIsKeptNormalStepsPerTurnHardComesOnItsOwn () {
		Play.menu (1, Play.TutorialSeen);
		// One Level click is saved, so a restart on the same file shows HARD.
		Play.run ("click Level");
		Play.restart ();
		Assert.Contains ("Level: HARD", Play.run ("wait 2.6", "show"));
		Play.run ("click Start", "wait 2.5");
		// In HARD the wall comes on its own, 3 closer per second, checked to two decimals.
		float z = Play.wallZ ();
		Play.run ("wait 1");
		Assert.Equal (z - 3f, Play.wallZ (), 2);

		Play.run ("click Pause", "click Home", "wait 3");
		Assert.Contains ("Level: NORMAL", Play.run ("click Level", "show"));
		Play.run ("click Start", "wait 2.5");
		// In NORMAL, TimeWarp is inactive and the wall stands still for two seconds; it moves only
		// when the player turns, one PitchUp bringing it 3 to 4 closer in half a second.
		Assert.Contains ("click TimeWarp refused: inactive", Play.run ("click TimeWarp"));
		z = Play.wallZ ();
		Play.run ("wait 2");
		Assert.Equal (z, Play.wallZ ());
		Play.run ("click PitchUp", "wait 0.5");
		Assert.InRange (z - Play.wallZ (), 3f, 4f);
	}

	static bool effectsOn () {
		// Reads the private flag of the camera's PostProcessing by reflection; if the field is
		// renamed, GetField gives null and GetValue throws.
		FieldInfo flag = typeof (PostProcessing).GetField ("enableEffectsFlag", BindingFlags.Instance | BindingFlags.NonPublic);
		return (bool)flag.GetValue (CameraController.instance.GetComponent<PostProcessing> ());
	}

	[Fact]
	public void gfxCyclesHighMediumLowAndIsKept () {
		// The first start prints 810x1440, the value the last click returns to. The first click
		// gives 540x960 with effects on, the second keeps 540x960 with effects off, and that Low
		// setting survives a restart.
		Assert.Contains ("resolution: 810x1440", Play.menu (1));
		Assert.Contains ("resolution: 540x960", Play.run ("click Gfx"));
		Assert.True (effectsOn ());
		Assert.Contains ("resolution: 540x960", Play.run ("click Gfx"));
		Assert.False (effectsOn ());
		Play.restart ();
		string again = Play.run ("wait 2.6", "show");
		Assert.Contains ("resolution: 540x960", again);
		Assert.Contains ("Gfx: [GfxLow]", again);
		Assert.False (effectsOn ());
		Assert.Contains ("resolution: 810x1440", Play.run ("click Gfx"));
		Assert.True (effectsOn ());
	}

	[Fact]
	public void audioCyclesAllEffectsOnlyOffAndIsKept () {
		Play.menu (1, Play.TutorialSeen);
		// One Audio click saves the effects-only setting, shown as AudioSfx after a restart: no
		// game music, but Rotate still sounds.
		Play.run ("click Audio");
		Play.restart ();
		Assert.Contains ("Audio: [AudioSfx]", Play.run ("wait 2.6", "show"));
		string game = Play.run ("click Start", "wait 2.5", "click PitchUp", "wait 0.2");
		Assert.DoesNotContain ("sound: MainGameMusic", game);
		Assert.Contains ("sound: Rotate", game);
		// Changed from the pause panel, a further click saves Audio=3 and silences every sound,
		// and one more brings Rotate back.
		Play.run ("click Pause", "click Audio", "click Pause");
		Assert.Equal (3, PlayerPrefs.GetInt ("Audio"));
		Assert.DoesNotContain ("sound:", Play.run ("click PitchUp", "wait 0.2"));
		Play.run ("click Pause", "click Audio", "click Pause");
		Assert.Contains ("sound: Rotate", Play.run ("click PitchUp", "wait 0.2"));
	}

	[Fact]
	public void leaderboardShowsTheReportedHighScore () {
		// Seed 2 in HARD scores 6 and then collides; ending the game reports 6, which the
		// leaderboard prints under the board Highscore.
		Play.game (2, Play.TutorialSeen, Play.Hard);
		Play.waitFor ("sound: Fail");
		Play.run ("wait 1.5", "click EndGame", "wait 4");
		Assert.Contains ("leaderboard: Highscore 6", Play.run ("click Leaderboard"));
	}

	[Fact]
	public void linksOpenTheirPagesAndQuitQuits () {
		Play.menu (1);
		// Only the start of each link is matched, and Quit must set Engine.quitFlag as well as
		// print.
		string links = Play.run ("click RateUs", "click Facebook", "click Twitter");
		Assert.Matches ("url: https://play.google.com/store/apps/details\\?id=.+\\n", links);
		Assert.Matches ("url: https://www.facebook.com/.+\\n", links);
		Assert.Matches ("url: https://twitter.com/.+\\n", links);
		Assert.Contains ("quit", Play.run ("click Quit"));
		Assert.True (Engine.quitFlag);
	}

	[Fact]
	public void tutorialPausesTheFirstGameForFourPagesAndHelpShowsItAgain () {
		// Without Firstrun the first game opens the tutorial at page 1 and pauses. Each
		// TutorialExit turns a page, and after page 4 it closes, unpauses and saves Firstrun=1.
		Play.game (1);
		Assert.Contains ("TutorialImage: [TutorialPage1]", Play.run ("wait 1", "show"));
		Assert.True (GameMgr.instance.pausedStateFlag);
		Assert.Contains ("TutorialImage: [TutorialPage2]", Play.run ("click TutorialExit", "show"));
		Assert.Contains ("TutorialImage: [TutorialPage4]", Play.run ("click TutorialExit", "click TutorialExit", "show"));
		Assert.DoesNotContain ("TutorialImage", Play.run ("click TutorialExit", "show"));
		Assert.False (GameMgr.instance.pausedStateFlag);
		Assert.Equal (1, PlayerPrefs.GetInt ("Firstrun"));

		// Help reopens it at page 1, yet a later game no longer shows it, since Firstrun is saved.
		Assert.Contains ("TutorialImage: [TutorialPage1]", Play.run ("click Pause", "click Help", "show"));
		Play.run ("click Home", "wait 3", "click Start", "wait 4");
		Assert.False (GameMgr.instance.pausedStateFlag);
		Assert.DoesNotContain ("TutorialImage", Play.run ("show"));
	}
}
