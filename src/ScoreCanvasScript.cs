/*
 * Runs the in-game score display and its bonus popups. Awake caches each popup's Animator and
 * Text. Each do...Animation method sets a popup's text, restarts its animation from time 0 and, on
 * most paths, plays a sound. setTotalScore only adds to the running total, and a successful kyoob
 * popup starts a coroutine that counts the shown score up to that total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreCanvasScript : MonoBehaviour {
	public static ScoreCanvasScript instance;

	/// <summary>
	/// These values only feed the popup text in this class; no method here adds them to totalScore.
	/// </summary>
	public const int quickSolveBonusPoints = 5;
	public const int perfectFitBonusPoints = 5;

	public GameObject Score;
	private Animator scoreAnimator;
	public Text scoreText;

	public GameObject kyoobScoreUp;
	private Animator kyoobScoreUpAnimator;
	private Text kyoobScoreUpText;

	public GameObject wallBonusScoreUp;
	private Animator wallBonusScoreUpAnimator;
	private Text wallBonusScoreUpText;

	public GameObject multiplierScoreUp;
	private Animator multiplierScoreUpAnimator;
	private Text multiplierScoreUpText;

	public GameObject perfectFitScoreUp;
	private Animator perfectFitScoreUpAnimator;
	private Text perfectFitScoreUpText;

	public GameObject quickSolveScoreUp;
	private Animator quickSolveScoreUpAnimator;
	private Text quickSolveScoreUpText;

	/// <summary>
	/// currentScore is the figure on screen and lags behind totalScore until the count-up catches
	/// up.
	/// </summary>
	private int currentScore;
	private int totalScore;

	private void Awake() {
		instance = this;
		scoreAnimator = Score.GetComponent<Animator> ();

		kyoobScoreUpAnimator = kyoobScoreUp.GetComponent<Animator> ();
		kyoobScoreUpText = kyoobScoreUp.GetComponent<Text> ();

		wallBonusScoreUpAnimator = wallBonusScoreUp.GetComponent<Animator> ();
		wallBonusScoreUpText = wallBonusScoreUp.GetComponent<Text> ();

		multiplierScoreUpAnimator = multiplierScoreUp.GetComponent<Animator> ();
		multiplierScoreUpText = multiplierScoreUp.GetComponent<Text> ();

		perfectFitScoreUpAnimator = perfectFitScoreUp.GetComponent<Animator> ();
		perfectFitScoreUpText = perfectFitScoreUp.GetComponent<Text> ();

		quickSolveScoreUpAnimator = quickSolveScoreUp.GetComponent<Animator> ();
		quickSolveScoreUpText = quickSolveScoreUp.GetComponent<Text> ();
	}

	void doAddUpAnim() {
		StartCoroutine (addUpAnim ());
		AudioManager.instance.Play ("ScoreCounter");
	}

	IEnumerator addUpAnim()
	{
		scoreAnimator.Play ("ScorePulseAnim", -1, 0f);
		// Adds at most one point per frame because WaitForSeconds resumes on a frame, so a gain of
		// 20 takes about 20 frames, a third of a second at 60 fps. Overlapping runs advance the
		// same counter, which speeds it up, but each run stops once currentScore reaches
		// totalScore.
		while (currentScore < totalScore) {
			currentScore++;
			scoreText.text = currentScore.ToString ();
			yield return new WaitForSeconds (0.01f);
		}
	}

	public void doQuickSolveScoreUpAnimation(bool stateFlag) {
		// The fail branch shows SLOWSOLVE! and plays no sound.
		if (stateFlag == false) {
			quickSolveScoreUpText.text = "SLOWSOLVE!";
			quickSolveScoreUpAnimator.Play ("QuickSolveScoreUpFailAnim", -1, 0f);
		} else if (stateFlag == true) {
			quickSolveScoreUpText.text = "+" + quickSolveBonusPoints.ToString () + " QUICKSOLVE!";
			quickSolveScoreUpAnimator.Play ("QuickSolveScoreUpSuccessAnim", -1, 0f);
			AudioManager.instance.Play ("ScoreUpSuccessQuickSolve");
		}
	}

	public void doPerfectFitScoreUpAnimation(bool stateFlag) {
		if (stateFlag == false) {
			perfectFitScoreUpText.text = " IMPERFECT FIT!";
			perfectFitScoreUpAnimator.Play ("PerfectFitScoreUpFailAnim", -1, 0f);
		} else if (stateFlag == true) {
			perfectFitScoreUpText.text = "+" + perfectFitBonusPoints.ToString () + " PERFECT FIT!";
			perfectFitScoreUpAnimator.Play ("PerfectFitScoreUpSuccessAnim", -1, 0f);
			AudioManager.instance.Play ("ScoreUpSuccessPerfectFit");
		}
	}

	public void doWallBonusScoreUpAnimation(int wallBonus) {
		wallBonusScoreUpText.text = "+" + wallBonus.ToString () + " WALL BONUS!";
		// One animation and one sound serve every wall bonus amount.
		wallBonusScoreUpAnimator.Play ("Wall5BonusScoreUpSuccessAnim", -1, 0f);
		AudioManager.instance.Play ("ScoreUpSuccessWall5Bonus");
	}

	public void doMultiplierScoreUpAnimation(int multiplier) {
		multiplierScoreUpText.text = "x" + multiplier.ToString () + " MULTIPLIER!";
		multiplierScoreUpAnimator.Play ("MultiplierScoreUpSuccessAnim", -1, 0f);
		AudioManager.instance.Play ("ScoreUpSuccessMultiplier");
	}

	public void doKyoobScoreUpAnimation(bool collisionFlag, int points) {
		if (collisionFlag == false) {
			// The singular form is used only for exactly 1; 0 or more reads KYOOBS.
			if (points == 1) {
				kyoobScoreUpText.text = "+" + points.ToString () + " KYOOB!";
			} else {
				kyoobScoreUpText.text = "+" + points.ToString () + " KYOOBS!";
			}

			kyoobScoreUpAnimator.Play ("CubeScoreUpSuccessAnim", -1, 0f);
			AudioManager.instance.Play ("ScoreUpSuccessKyoobs");
			// The count-up reads totalScore while it runs, so points added through setTotalScore
			// before or during it are included.
			doAddUpAnim ();
		} else if (collisionFlag == true) {
			// A collision shows zero and starts no count-up.
			kyoobScoreUpText.text = "0 KYOOBS!";
			kyoobScoreUpAnimator.Play ("CubeScoreUpFailAnim", -1, 0f);
			AudioManager.instance.Play ("ScoreUpFail");
		}
	}

	/// <summary>
	/// Adds value instead of replacing the total and returns the new total; for example, 12
	/// followed by 5 gives 17.
	/// </summary>
	public int setTotalScore(int value) {
		totalScore += value;
		return totalScore;
	}

	public int getTotalScore() {
		return totalScore;
	}
}
