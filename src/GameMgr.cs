using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's manager, kept across scene loads: settings, cube lives, the scene switch, the wall
/// check, the score of each round and the retry choices.
/// </summary>
public class GameMgr : MonoBehaviour {
	public static GameMgr instance;
	public bool pausedStateFlag;

	private const string leaderboardID = "Highscore";
	private const int retrySeconds = 5;

	private int sceneID;
	private int level = 1;
	private int walls;
	private bool endingStateFlag;
	private bool highscoreAnnounceFlag;
	private int nativeScreenWidth;
	private int nativeScreenHeight;
	private Coroutine retryCountdown;

	private FrontWallSpawnerScript fws;
	private PlayerSpawnerScript pss;
	private PlayerController pc;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		nativeScreenWidth = Screen.width;
		nativeScreenHeight = Screen.height;
	}

	void Start () {
		// A missing key means the first choice, 1.
		CameraController.instance.GetComponent<PostProcessing> ().setQuality (PlayerPrefs.GetInt ("Gfx", 1));
		AudioManager.instance.setAudio (PlayerPrefs.GetInt ("Audio", 1));
		AdManager.instance.initAdmobInterstitial ();
		AdManager.instance.initAdmobReward ();
	}

	/// <summary>
	/// The wall check: once the wall reaches the front of the player's cubes and no turn is
	/// running, the round ends and the fit is checked.
	/// </summary>
	void Update () {
		if (sceneID != 1) {
			return;
		}
		if (fws == null) {
			fws = FindObjectOfType<FrontWallSpawnerScript> ();
			pss = FindObjectOfType<PlayerSpawnerScript> ();
			pc = FindObjectOfType<PlayerController> ();
		}
		if (!fws.getWallGenerating () && !fws.getEndingPhase () && !endingStateFlag && !pc.getIsRotating () && fws.getDistance () <= getPlayerFront ()) {
			endingStateFlag = true;
			fws.setEndingPhase (true);
			fws.detectAndChangeWallCubeMaterial ();
			LandingLightsScript.instance.setPausedState (true);
		}
	}

	private float getPlayerFront () {
		float front = pss.playerCubeList [0].transform.position.z;
		for (int i = 1; i < pss.getCurrIndex (); i++) {
			if (pss.playerCubeList [i].transform.position.z > front) {
				front = pss.playerCubeList [i].transform.position.z;
			}
		}
		return front + 1f;
	}

	public int getCurrentSceneID () {
		return sceneID;
	}

	public void pauseGame () {
		pausedStateFlag = !pausedStateFlag;
	}

	public void startGame () {
		FindObjectOfType<MainMenuCanvasScript> ().disableRayCaster ();
		CameraController.instance.switchSceneAnim ();
	}

	public void goHome () {
		pausedStateFlag = false;
		CameraController.instance.switchSceneAnim ();
	}

	/// <summary>
	/// Called by the camera's switch animation: loads the other scene and starts a new round when
	/// entering the game.
	/// </summary>
	public void switchScene () {
		if (sceneID == 0) {
			sceneID = 1;
			level = 1;
			walls = 0;
			pausedStateFlag = false;
			endingStateFlag = false;
			Time.timeScale = 1f;
			SceneManager.LoadScene ("MainGame");
		} else {
			sceneID = 0;
			SceneManager.LoadScene ("MainMenu");
		}
		CameraController.instance.resetCamCoords ();
		AudioManager.instance.changeMusic ();
	}

	public void setGameMode (int mode) {
		PlayerPrefs.SetInt ("GMode", mode);
	}

	public int getGameMode () {
		return PlayerPrefs.GetInt ("GMode");
	}

	public void toggleGfxQuality (int gfxQual) {
		PlayerPrefs.SetInt ("Gfx", gfxQual);
		CameraController.instance.GetComponent<PostProcessing> ().setQuality (gfxQual);
	}

	public void toggleAudioSetting (int audioSetting) {
		PlayerPrefs.SetInt ("Audio", audioSetting);
		AudioManager.instance.setAudio (audioSetting);
	}

	public int getNativeScreenWidth () {
		return nativeScreenWidth;
	}

	public int getNativeScreenHeight () {
		return nativeScreenHeight;
	}

	public int getCubeLife () {
		return PlayerPrefs.GetInt ("Cubelife");
	}

	public void subtractCubeLife () {
		PlayerPrefs.SetInt ("Cubelife", getCubeLife () - 1);
	}

	public int getLevel () {
		return level;
	}

	/// <summary>
	/// True while the wall coming is a fifth one.
	/// </summary>
	public bool getIfCheckpointWall () {
		return (walls + 1) % 5 == 0;
	}

	public bool getEndingState () {
		return endingStateFlag;
	}

	public void setEndingState (bool value) {
		endingStateFlag = value;
	}

	/// <summary>
	/// Answers true once after a new high score.
	/// </summary>
	public bool getHighscoreAnnounce () {
		bool announce = highscoreAnnounceFlag;
		highscoreAnnounceFlag = false;
		return announce;
	}

	/// <summary>
	/// Scores the round that just ended. A fit earns the cubes plus the bonuses, times the level
	/// from level 2 on; a collision opens the retry overlay and its countdown.
	/// </summary>
	public void calcScore (int cubes, bool collisionFlag, bool perfectFitFlag) {
		if (collisionFlag) {
			InfoCanvasScript.instance.setWalls (walls, true);
			ScoreCanvasScript.instance.doKyoobScoreUpAnimation (true, 0);
			RetryScript.instance.toggleRetry ();
			retryCountdown = StartCoroutine (retryTimer ());
			return;
		}
		bool checkpointFlag = getIfCheckpointWall ();
		walls++;
		InfoCanvasScript.instance.setWalls (walls, false);
		int points = cubes;
		bool quickSolveFlag = InfoCanvasScript.instance.getQuickSolveBonus ();
		if (quickSolveFlag) {
			points += ScoreCanvasScript.quickSolveBonusPoints;
		}
		ScoreCanvasScript.instance.doQuickSolveScoreUpAnimation (quickSolveFlag);
		if (perfectFitFlag) {
			points += ScoreCanvasScript.perfectFitBonusPoints;
		}
		ScoreCanvasScript.instance.doPerfectFitScoreUpAnimation (perfectFitFlag);
		if (checkpointFlag) {
			points += walls;
			ScoreCanvasScript.instance.doWallBonusScoreUpAnimation (walls);
			PlayerPrefs.SetInt ("Cubelife", getCubeLife () + 1);
			InfoCanvasScript.instance.setCubeLife (getCubeLife (), true);
			level++;
			FlashCanvasScript.instance.flashLevelUpText (level);
			AutoSolveScript.instance.enableButton ();
		}
		if (level > 1) {
			points *= level;
			ScoreCanvasScript.instance.doMultiplierScoreUpAnimation (level);
		}
		ScoreCanvasScript.instance.setTotalScore (points);
		ScoreCanvasScript.instance.doKyoobScoreUpAnimation (false, cubes);
		pss.resetPlayer (false);
	}

	/// <summary>
	/// Counts the retry overlay down in real time; it holds while a rewarded ad loads or plays.
	/// </summary>
	IEnumerator retryTimer () {
		int seconds = retrySeconds;
		RetryScript.instance.setTimer (seconds);
		while (seconds > 0) {
			yield return new WaitForSecondsRealtime (1f);
			if (!AdManager.instance.getRewardedAdStarted ()) {
				seconds--;
				RetryScript.instance.setTimer (seconds);
			}
		}
		doEndGame ();
	}

	private void continueGame () {
		StopCoroutine (retryCountdown);
		RetryScript.instance.toggleRetry ();
		pss.resetPlayer (true);
	}

	public void doContinueLife () {
		subtractCubeLife ();
		InfoCanvasScript.instance.setCubeLife (getCubeLife (), false);
		continueGame ();
	}

	public void doContinueAd () {
		StartCoroutine (continueAd ());
	}

	IEnumerator continueAd () {
		RetryScript.instance.toggleRetryButtons ();
		AdManager.instance.showRewardAd ();
		while (!AdManager.instance.getRewardAdClosed ()) {
			yield return null;
		}
		RetryScript.instance.toggleRetryButtons ();
		if (AdManager.instance.getRewarded ()) {
			continueGame ();
		}
		AdManager.instance.initAdmobReward ();
	}

	/// <summary>
	/// Ends the game: keeps a new high score and reports it, shows the interstitial and goes home.
	/// </summary>
	public void doEndGame () {
		StopCoroutine (retryCountdown);
		RetryScript.instance.toggleRetry ();
		int score = ScoreCanvasScript.instance.getTotalScore ();
		if (score > PlayerPrefs.GetInt ("Score")) {
			PlayerPrefs.SetInt ("Score", score);
			highscoreAnnounceFlag = true;
			Social.ReportScore (score, leaderboardID, success => { });
		}
		AdManager.instance.showInterstitialAd ();
		AdManager.instance.initAdmobInterstitial ();
		goHome ();
	}

	public void showLeaderboard () {
		Social.localUser.Authenticate (success => {
			if (success) {
				Social.ShowLeaderboardUI ();
			}
		});
	}
}
