/*
 * Drives the continue overlay: a countdown label, buttons to end the game, continue by ad or
 * continue by life, and a dark backdrop, with clicks forwarded to GameMgr. toggleRetry shows or
 * hides the whole overlay, and toggleRetryButtons swaps the three buttons for a loading label.
 * Each method flips its own flag, so its calls must alternate between show and hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class RetryScript : MonoBehaviour {
	public static RetryScript instance;
	public GameObject timer;
	public GameObject loadingAdText;
	public Text timerText;
	public Text continueLifeText;
	public GameObject endGameButton;
	public GameObject continueAdButton;
	public GameObject continueLifeButton;
	public GameObject darkOverlay;
	public Button continueLifeBtn;

	private bool retryShowFlag;
	private bool retryButtonsHideFlag;

	private void Awake() {
		// The latest instance to wake replaces any earlier one.
		instance = this;
	}

	public void setTimer(int value) {
		timerText.text = value.ToString ();
	}

	public void onClickContinueAd() {
		GameMgr.instance.doContinueAd ();
	}

	public void onClickContinueLife() {
		// With no lives left, the click only plays a sound.
		if (GameMgr.instance.getCubeLife () > 0) {
			GameMgr.instance.doContinueLife ();
		} else {
			AudioManager.instance.Play ("CubeLifeEmpty");
		}
	}

	public void onClickEndGame() {
		GameMgr.instance.doEndGame ();
	}

	public void toggleRetry() {
		if (retryShowFlag == false) {
			timer.SetActive (true);
			endGameButton.SetActive (true);
			continueAdButton.SetActive (true);
			continueLifeButton.SetActive (true);

			// With zero lives the life button is tinted translucent red; otherwise it is
			// near-opaque white.
			if (GameMgr.instance.getCubeLife () == 0) {
				continueLifeBtn.image.color = new Color (1f, 0f, 0f, 0.5f);
			} else {
				continueLifeBtn.image.color = new Color (1f, 1f, 1f, 0.95f);
			}

			continueLifeText.text = GameMgr.instance.getCubeLife ().ToString ();

			darkOverlay.SetActive (true);

			retryShowFlag = true;
		} else {
			timer.SetActive (false);
			endGameButton.SetActive (false);
			continueAdButton.SetActive (false);
			continueLifeButton.SetActive (false);

			darkOverlay.SetActive (false);

			retryShowFlag = false;
		}
	}

	public void toggleRetryButtons()
	{
		if (retryButtonsHideFlag == false) {
			retryButtonsHideFlag = true;
			endGameButton.SetActive (false);
			continueAdButton.SetActive (false);
			continueLifeButton.SetActive (false);
			loadingAdText.SetActive (true);
		} else {
			// Restoring the buttons recomputes the tint and the count, because lives may have
			// changed while the loading label was shown.
			retryButtonsHideFlag = false;
			endGameButton.SetActive (true);
			continueAdButton.SetActive (true);
			continueLifeButton.SetActive (true);

			if (GameMgr.instance.getCubeLife () == 0) {
				continueLifeBtn.image.color = new Color (1f, 0f, 0f, 0.5f);
			} else {
				continueLifeBtn.image.color = new Color (1f, 1f, 1f, 0.95f);
			}

			continueLifeText.text = GameMgr.instance.getCubeLife ().ToString ();
			loadingAdText.SetActive (false);
		}
	}
}
