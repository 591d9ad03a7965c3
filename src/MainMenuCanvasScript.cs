/*
 * Main menu canvas: shows the saved cube-life count and relays button clicks to start the game or
 * to open external social pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCanvasScript : MonoBehaviour {
	public Text cubeLifeText;

	void Awake() {
		cubeLifeText.text = PlayerPrefs.GetInt ("Cubelife").ToString ();
		// Input stays off from Awake until enableRayCaster is called.
		disableRayCaster ();
	}

	public void enableRayCaster() {
		gameObject.GetComponent<GraphicRaycaster> ().enabled = true;
	}

	public void disableRayCaster() {
		gameObject.GetComponent<GraphicRaycaster> ().enabled = false;
	}

	public void fadeInCanvas() {
		// Restarts the fade from time 0, even if the fade is already playing.
		gameObject.GetComponent<Animator> ().Play ("CanvasAnimFadeIn", -1, 0f);
	}

	public void onClickStart() {
		GameMgr.instance.startGame ();
	}

	public void onClickFacebook() {
		Application.OpenURL ("https://www.facebook.com/ixnotraapps/");
	}

	public void onClickTwitter() {
		Application.OpenURL ("https://twitter.com/ixnotraapps");
	}
}
