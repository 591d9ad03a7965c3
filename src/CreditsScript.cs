/*
 * Opens the app's store page when its button is clicked.
 */
using UnityEngine;

public class CreditsScript : MonoBehaviour {
	public void onClickRateUs() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ixnotra.kyoobix");
	}
}
