/*
 * Counts the main-menu score up from 0 to the saved score, then pulses it with a sound when
 * GameMgr reports a new high score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreScriptMainMenu : MonoBehaviour {
	public static ScoreScriptMainMenu instance;

	private Animator scoreAnimator;
	public Text text;

	void Awake() {
		instance = this;
		scoreAnimator = GetComponent<Animator> ();
		// The animator is disabled so the pulse stays still unless a high score is announced.
		scoreAnimator.enabled = false;

		setScore (PlayerPrefs.GetInt ("Score"));
	}
		
	public void setScore(int value) {
		StartCoroutine (scoreCounter (value));
	}

	IEnumerator scoreCounter(int value) {
		int counter = 0;
		while (text == null) {
			yield return null;
		}
		while (counter <= value) {
			// Each frame adds a sixtieth of the target, at least 1: for 300 the step is 5, taking
			// about 60 frames. The line after the loop sets the exact value, since the steps need
			// not land on it.
			counter += Mathf.Max (1, value / 60);
			text.text = counter.ToString ();
			yield return null;
		}
		text.text = value.ToString ();

		if (GameMgr.instance.getHighscoreAnnounce()) {
			scoreAnimator.enabled = true;
			scoreAnimator.Play ("ScorePulseAnim", -1, 0f);

			AudioManager.instance.Play ("HighScoreFlash");
		}
	}
}
