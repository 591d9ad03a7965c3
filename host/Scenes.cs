/*
 * Builds the Preload, MainMenu and MainGame scenes in code and registers each builder with Engine
 * under its name, so that loading a scene runs its builder. The small helpers create named
 * objects, buttons with their click listeners, texts, animated objects and fresh materials; the
 * builders then set on each script the fields that script reads. register also attaches method
 * names at fixed clip times to three animation clips, and those calls drive the scene switch and
 * the menu's fade-in. Later steps depend on earlier ones: a button can only be bound to a script's
 * method once that script exists.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code from its own components with the fields that the
/// scripts read, and the animation events that the scripts rely on. Sprites, clips, shaders and
/// materials are blank named placeholders.
/// </summary>
public static class Scenes {
	/// <summary>
	/// mainMenu turns each name into a Sound with a clip of the same name. The two names ending in
	/// Music become the only looping sounds, at half volume.
	/// </summary>
	static readonly string[] soundNames = {
		"MainMenuMusic", "MainGameMusic", "AutoSolve", "ButtonSound", "CubeAdd", "CubeLifeEmpty", "Fail",
		"HighScoreFlash", "PowerUpReset", "Rotate", "ScoreCounter", "ScoreUpFail", "ScoreUpSuccessKyoobs",
		"ScoreUpSuccessMultiplier", "ScoreUpSuccessPerfectFit", "ScoreUpSuccessQuickSolve",
		"ScoreUpSuccessWall5Bonus", "Success", "SuccessWall5", "Wall5Alert", "WallPush", "WallRotate"
	};

	public static void register () {
		// Preload holds nothing but one object with the preload component; Program.start loads it
		// first.
		Engine.registerScene ("Preload", () => make ("Preload").AddComponent<preload> ());
		Engine.registerScene ("MainMenu", mainMenu);
		Engine.registerScene ("MainGame", mainGame);
		// Each pair is a clip time and the method the event calls. CameraSwitchSceneAnim calls
		// switchScene at 1 and turnAnimatorOff at 2; the second clip adds turnOnCanvasAnim at 1.5
		// between them.
		Animator.setEvents ("CameraSwitchSceneAnim", (1f, "switchScene"), (2f, "turnAnimatorOff"));
		Animator.setEvents ("CameraSwitchSceneAnim2", (1f, "switchScene"), (1.5f, "turnOnCanvasAnim"), (2f, "turnAnimatorOff"));
		// The menu canvas plays CanvasAnimFadeIn by default, so its raycaster is switched on by
		// this event at time 1.
		Animator.setEvents ("CanvasAnimFadeIn", (1f, "enableRayCaster"));
	}

	/// <summary>
	/// Without a parent the object stays at the top of the scene.
	/// </summary>
	static GameObject make (string name, Transform parent = null) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		return go;
	}

	/// <summary>
	/// Returns the same object, so it can be deactivated inside an assignment. A hidden object is
	/// refused by Program.target as inactive until a script activates it.
	/// </summary>
	static GameObject hidden (GameObject go) {
		go.SetActive (false);
		return go;
	}

	/// <summary>
	/// Adds an Image and a Button, then the listeners in the order given; with none given, the
	/// button does nothing until a listener is added later.
	/// </summary>
	static GameObject button (string name, Transform parent, params UnityAction[] onClick) {
		GameObject go = make (name, parent);
		go.AddComponent<Image> ();
		Button b = go.AddComponent<Button> ();
		foreach (UnityAction call in onClick) {
			b.onClick.AddListener (call);
		}
		return go;
	}

	/// <summary>A button whose click calls a method of the script on its own object.</summary>
	static T button<T> (string name, Transform parent, Func<T, UnityAction> onClick) where T : Component {
		// The script is added before its listener is made, so onClick receives the live component.
		// For example, s => s.toggleLevel binds toggleLevel on this button's own
		// LevelChangeScript.
		GameObject go = button (name, parent);
		T script = go.AddComponent<T> ();
		go.GetComponent<Button> ().onClick.AddListener (onClick (script));
		return script;
	}

	static Text text (GameObject go, string value) {
		Text t = go.AddComponent<Text> ();
		t.text = value;
		return t;
	}

	/// <summary>
	/// With no value, the object gets no Text at all. An empty string instead gives an empty Text,
	/// which scripts can fill later.
	/// </summary>
	static GameObject animated (string name, Transform parent, string value = null) {
		GameObject go = make (name, parent);
		go.AddComponent<Animator> ();
		if (value != null) {
			text (go, value);
		}
		return go;
	}

	/// <summary>
	/// Every call creates a separate material, even for a repeated name. Scripts that compare
	/// materials by reference, such as the hole test in Program.show, therefore need the exact
	/// object stored in a field.
	/// </summary>
	static Material material (string name) {
		Material m = new Material (Shader.Find ("Standard"));
		m.name = name;
		return m;
	}

	/// <summary>
	/// A template with the given material, for scripts to copy with Instantiate, as
	/// LandingLightsScript does with landingLight.
	/// </summary>
	static GameObject cubePrefab (string name, Material m) {
		GameObject go = Engine.prefab (name);
		go.AddComponent<MeshRenderer> ().material = m;
		return go;
	}

	static void mainMenu () {
		// Kept across loads: a later load's copies destroy themselves in their Awake.
		GameObject cam = make ("Main Camera");
		cam.AddComponent<Camera> ();
		CameraController cc = cam.AddComponent<CameraController> ();
		cc.Warp = make ("Warp", cam.transform);
		cc.Warp.AddComponent<ParticleSystem> ();
		cam.AddComponent<Animator> ();
		// The low-pass filter starts off; TimeManager switches it through
		// CameraController.toggleALPF during a time warp.
		cam.AddComponent<AudioLowPassFilter> ().enabled = false;
		PostProcessing pp = cam.AddComponent<PostProcessing> ();
		// The post-processing shaders are looked up by name with Shader.Find.
		pp.brightPassShader = Shader.Find ("BrightPass");
		pp.gaussianBlurHorizShader = Shader.Find ("GaussianBlurHoriz");
		pp.gaussianBlurVertShader = Shader.Find ("GaussianBlurVert");
		pp.combinePassShader = Shader.Find ("CombinePass");

		AudioManager am = make ("AudioManager").AddComponent<AudioManager> ();
		am.sounds = Array.ConvertAll (soundNames, n => new Sound {
			name = n, clip = new AudioClip (n), volume = n.EndsWith ("Music") ? 0.5f : 1f, pitch = 1f, loopFlag = n.EndsWith ("Music")
		});
		make ("AdManager").AddComponent<AdManager> ();
		make ("GameMgr").AddComponent<GameMgr> ();
		GameObject stars = make ("StarField");
		stars.tag = "StarField";
		stars.AddComponent<ParticleSystem> ();
		stars.AddComponent<StarFieldScript> ();
		DebrisFieldScript debris = make ("DebrisField").AddComponent<DebrisFieldScript> ();
		// Four debris templates, each with its own Debris material.
		debris.debrisCubeModelArray = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			debris.debrisCubeModelArray [i] = cubePrefab ("DebrisCube" + (i + 1), material ("Debris"));
		}

		GameObject canvas = make ("MainMenuCanvas");
		Transform c = canvas.transform;
		MainMenuCanvasScript mmcs = canvas.AddComponent<MainMenuCanvasScript> ();
		canvas.AddComponent<GraphicRaycaster> ();
		canvas.AddComponent<Animator> ().defaultState = "CanvasAnimFadeIn";
		mmcs.cubeLifeText = text (make ("CubeLifeText", c), "0");
		GameObject score = animated ("Score", c, "0");
		// The menu score script writes into the Text on its own object.
		score.AddComponent<ScoreScriptMainMenu> ().text = score.GetComponent<Text> ();
		button ("Start", c, mmcs.onClickStart);
		// The Level button starts out reading NORMAL; its click calls toggleLevel on its own
		// LevelChangeScript.
		LevelChangeScript lcs = button<LevelChangeScript> ("Level", c, s => s.toggleLevel);
		lcs.text = text (lcs.gameObject, "NORMAL");
		settingsButtons (c);
		button<LeaderboardScript> ("Leaderboard", c, s => s.onClickLeaderboard);
		button<CreditsScript> ("RateUs", c, s => s.onClickRateUs);
		button ("Facebook", c, mmcs.onClickFacebook);
		button ("Twitter", c, mmcs.onClickTwitter);
		button<QuitScript> ("Quit", c, s => s.onClickQuit);

		// The menu's display cube: a Player-material cube with a Rotator and no other scripts.
		GameObject cube = make ("Cube");
		cube.AddComponent<MeshRenderer> ().material = material ("Player");
		cube.AddComponent<Rotator> ();
	}

	/// <summary>The Gfx and Audio buttons, in the menu and in the pause overlay.</summary>
	static GameObject[] settingsButtons (Transform parent) {
		// Returns Gfx then Audio; mainGame relies on that order when it reads indices 0 and 1.
		GraphicsQualityToggle gqt = button<GraphicsQualityToggle> ("Gfx", parent, s => s.onClickToggle);
		gqt.hqSprite = new Sprite ("GfxHigh");
		gqt.mqSprite = new Sprite ("GfxMedium");
		gqt.lqSprite = new Sprite ("GfxLow");
		AudioToggle at = button<AudioToggle> ("Audio", parent, s => s.onClickAudioToggle);
		at.onSprite = new Sprite ("AudioOn");
		at.sfxSprite = new Sprite ("AudioSfx");
		at.offSprite = new Sprite ("AudioOff");
		// AudioToggle keeps a reference to the Button on its own object.
		at.button = at.GetComponent<Button> ();
		return new[] { gqt.gameObject, at.gameObject };
	}

	static void mainGame () {
		PlayerSpawnerScript pss = make ("PlayerSpawner").AddComponent<PlayerSpawnerScript> ();
		// One material is shared by the PlayerCube template and the spawner's playerMaterial
		// field; Program.show compares cube materials against this field.
		pss.playerMaterial = material ("Player");
		pss.playerCubeModel = cubePrefab ("PlayerCube", pss.playerMaterial);
		pss.spark = Engine.prefab ("Spark");
		pss.spark.AddComponent<ParticleSystem> ();

		GameObject wall = make ("FrontWallSpawner");
		// The wall spawner starts 30 units along z.
		wall.transform.position = new Vector3 (0f, 0f, 30f);
		FrontWallSpawnerScript fws = wall.AddComponent<FrontWallSpawnerScript> ();
		// The order matters: index 0 is the WallCube template's material, and index 3, Hole, is
		// what Program.show looks for to find the hole.
		fws.mats = new[] { material ("Wall"), material ("Fit"), material ("Collision"), material ("Hole") };
		fws.wallCube = cubePrefab ("WallCube", fws.mats [0]);
		fws.minimapCameraObject = make ("MinimapCamera");
		fws.minimapCameraObject.AddComponent<Camera> ();
		fws.playerPosList = make ("PlayerPositions");

		// The controller is made first, because the steering and AutoSolve buttons below bind its
		// methods.
		PlayerController pc = make ("PlayerController").AddComponent<PlayerController> ();
		make ("LandingLights").AddComponent<LandingLightsScript> ().landingLight = cubePrefab ("LandingLight", material ("Light"));
		plane<PlaneScrollerScriptTop> ("PlaneTop");
		plane<PlaneScrollerScriptBottom> ("PlaneBottom");
		make ("TimeManager").AddComponent<TimeManager> ();
		make ("CameraShake").AddComponent<CameraShake> ();

		GameObject canvas = make ("GameCanvas");
		Transform c = canvas.transform;
		canvas.AddComponent<GraphicRaycaster> ();
		ButtonRelease release = canvas.AddComponent<ButtonRelease> ();
		// Each steering button calls its move and then release.buttonRelease, in that order.
		button ("PitchUp", c, pc.onClickPitchUp, release.buttonRelease);
		button ("PitchDown", c, pc.onClickPitchDown, release.buttonRelease);
		button ("RollLeft", c, pc.onClickRollLeft, release.buttonRelease);
		button ("RollRight", c, pc.onClickRollRight, release.buttonRelease);
		button ("YawLeft", c, pc.onClickYawLeft, release.buttonRelease);
		button ("YawRight", c, pc.onClickYawRight, release.buttonRelease);

		// AutoSolve is wired by hand with three listeners: the script's own onClick, the
		// controller's onClickAutoSolve and the release.
		GameObject autoSolve = button ("AutoSolve", c);
		autoSolve.AddComponent<Animator> ();
		AutoSolveScript ass = autoSolve.AddComponent<AutoSolveScript> ();
		ass.button = autoSolve.GetComponent<Button> ();
		ass.button.onClick.AddListener (ass.onClick);
		ass.button.onClick.AddListener (pc.onClickAutoSolve);
		ass.button.onClick.AddListener (release.buttonRelease);

		GameObject timeWarp = button ("TimeWarp", c);
		timeWarp.AddComponent<Animator> ();
		TimeWarp tw = timeWarp.AddComponent<TimeWarp> ();
		// TimeWarp keeps its own button object, plus on and off sprites and an empty Text for its
		// countdown.
		tw.timeWarpButton = timeWarp;
		tw.OnSprite = new Sprite ("TimeWarpOn");
		tw.OffSprite = new Sprite ("TimeWarpOff");
		tw.text = text (timeWarp, "");
		tw.button = timeWarp.GetComponent<Button> ();
		tw.button.onClick.AddListener (tw.onClickTimeWarp);
		tw.button.onClick.AddListener (release.buttonRelease);

		GameObject push = button ("Push", c);
		push.AddComponent<Animator> ();
		// Push also gets a RectTransform and keeps its object and Button in PushScript's fields.
		push.AddComponent<RectTransform> ();
		PushScript ps = push.AddComponent<PushScript> ();
		ps.push = push;
		ps.btn = push.GetComponent<Button> ();
		ps.btn.onClick.AddListener (ps.onClick);
		ps.btn.onClick.AddListener (release.buttonRelease);

		// Boost has no click listener; it works only through press and release, which reach its
		// PointerListener as pointer handlers.
		button ("Boost", c).AddComponent<PointerListener> ();

		// The tutorial is built before the pause button so that the Help button can bind
		// tcs.onClickShow.
		TutorialCanvasScript tcs = tutorial (c);
		PauseScript pauseScript = button<PauseScript> ("Pause", c, s => s.onClickPause);
		// The dark overlay is a child of the Pause button and starts hidden.
		pauseScript.darkOverlay = hidden (make ("DarkOverlay", pauseScript.transform));
		pauseScript.darkOverlay.AddComponent<Image> ();
		// A second Gfx and Audio pair, separate from the menu's, hidden until the pause overlay
		// shows it.
		GameObject[] settings = settingsButtons (c);
		pauseScript.gfxButton = hidden (settings [0]);
		pauseScript.soundButton = hidden (settings [1]);
		pauseScript.goHomeButton = hidden (button ("Home", c, pauseScript.onClickGoHome));
		pauseScript.helpButton = hidden (button ("Help", c, tcs.onClickShow));

		infoCanvas (c);
		scoreCanvas (c);
		flashCanvas (c);
		retryCanvas (c);
	}

	static void plane<T> (string name) where T : PlaneScrollerScript {
		GameObject go = make (name);
		// Each plane gets its own material, named after the plane, for the scroller to move.
		go.AddComponent<MeshRenderer> ().material = material (name);
		go.AddComponent<T> ();
	}

	static TutorialCanvasScript tutorial (Transform parent) {
		GameObject canvas = make ("TutorialCanvas", parent);
		TutorialCanvasScript tcs = canvas.AddComponent<TutorialCanvasScript> ();
		tcs.page1 = new Sprite ("TutorialPage1");
		tcs.page2 = new Sprite ("TutorialPage2");
		tcs.page3 = new Sprite ("TutorialPage3");
		tcs.page4 = new Sprite ("TutorialPage4");
		// The tutorial image and its exit button start hidden; the four page sprites are kept on
		// the script.
		tcs.tutorialImage = hidden (make ("TutorialImage", canvas.transform));
		tcs.tutorialImage.AddComponent<Image> ();
		tcs.tutorialExitButton = hidden (button ("TutorialExit", canvas.transform, tcs.onClickHide));
		return tcs;
	}

	static void infoCanvas (Transform parent) {
		InfoCanvasScript ics = make ("InfoCanvas", parent).AddComponent<InfoCanvasScript> ();
		Transform c = ics.transform;
		// The wall count starts as the text x0, and cube life as 0.
		ics.walls = animated ("Walls", c, "x0");
		ics.wallsText = ics.walls.GetComponent<Text> ();
		ics.cubeLife = animated ("CubeLife", c, "0");
		ics.cubeLifeText = ics.cubeLife.GetComponent<Text> ();
		ics.quickSolveTimer = animated ("QuickSolveTimer", c);
		ics.quickSolveTimer.AddComponent<Slider> ();
	}

	static void scoreCanvas (Transform parent) {
		ScoreCanvasScript scs = make ("ScoreCanvas", parent).AddComponent<ScoreCanvasScript> ();
		Transform c = scs.transform;
		scs.Score = animated ("Score", c, "0");
		scs.scoreText = scs.Score.GetComponent<Text> ();
		// Score-up texts start empty, so Program.show skips them until a script writes into them.
		scs.kyoobScoreUp = animated ("CubeScoreUp", c, "");
		scs.wallBonusScoreUp = animated ("WallBonusScoreUp", c, "");
		scs.multiplierScoreUp = animated ("MultiplierScoreUp", c, "");
		scs.perfectFitScoreUp = animated ("PerfectFitScoreUp", c, "");
		scs.quickSolveScoreUp = animated ("QuickSolveScoreUp", c, "");
	}

	static void flashCanvas (Transform parent) {
		FlashCanvasScript fcs = make ("FlashCanvas", parent).AddComponent<FlashCanvasScript> ();
		Transform c = fcs.transform;
		fcs.SuccessFlashObject = animated ("SuccessFlash", c);
		fcs.FailFlashObject = animated ("FailFlash", c);
		fcs.PowerUpFlashObject = animated ("PowerUpFlash", c);
		fcs.WhiteFlashObject = animated ("WhiteFlash", c);
		fcs.TimeWarpFlashText = animated ("TimeWarpFlashText", c);
		fcs.SolvedFlashText = animated ("SolvedFlashText", c);
		fcs.LevelUpText = animated ("LevelUpText", c, "");
		fcs.levelUpText = fcs.LevelUpText.GetComponent<Text> ();
		fcs.PushBackText = animated ("PushBackText", c);
	}

	static void retryCanvas (Transform parent) {
		RetryScript rs = make ("RetryCanvas", parent).AddComponent<RetryScript> ();
		Transform c = rs.transform;
		rs.darkOverlay = hidden (make ("RetryOverlay", c));
		rs.darkOverlay.AddComponent<Image> ();
		rs.timer = hidden (make ("Timer", c));
		// The countdown text starts at 5, the same as GameMgr's retrySeconds.
		rs.timerText = text (rs.timer, "5");
		rs.loadingAdText = hidden (make ("LoadingAd", c));
		text (rs.loadingAdText, "LOADING AD");
		rs.endGameButton = hidden (button ("EndGame", c, rs.onClickEndGame));
		rs.continueAdButton = hidden (button ("ContinueAd", c, rs.onClickContinueAd));
		rs.continueLifeButton = hidden (button ("ContinueLife", c, rs.onClickContinueLife));
		// The ContinueLife button carries its own Text for the life count, and RetryScript keeps
		// its Button as well.
		rs.continueLifeText = text (rs.continueLifeButton, "0");
		rs.continueLifeBtn = rs.continueLifeButton.GetComponent<Button> ();
	}
}
