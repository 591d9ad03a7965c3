/*
 * Pause menu toggle. Each pause or go-home click plays the button sound, flips the dark overlay
 * and four menu buttons together, and forwards the request to GameMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour {
	public GameObject darkOverlay;
	public GameObject gfxButton;
	public GameObject soundButton;
	public GameObject goHomeButton;
	public GameObject helpButton;

	private bool isPausedFlag;

	public void onClickPause() {
		AudioManager.instance.Play ("ButtonSound");
		toggleDarkOverlay ();
		GameMgr.instance.pauseGame ();
	}

	public void onClickGoHome() {
		toggleDarkOverlay ();
		AudioManager.instance.Play ("ButtonSound");
		GameMgr.instance.goHome ();
	}

	/// <summary>
	/// Shows or hides all five objects as one group, so they always match isPausedFlag.
	/// </summary>
	private void toggleDarkOverlay() {
		if (!isPausedFlag) {
			darkOverlay.SetActive (true);
			soundButton.SetActive (true);
			gfxButton.SetActive (true);
			goHomeButton.SetActive (true);
			helpButton.SetActive (true);
			isPausedFlag = true;
		} else {
			darkOverlay.SetActive (false);
			soundButton.SetActive (false);
			gfxButton.SetActive (false);
			goHomeButton.SetActive (false);
			helpButton.SetActive (false);
			isPausedFlag = false;
		}
	}
}
