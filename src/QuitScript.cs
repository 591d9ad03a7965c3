/*
 * Closes the application when its quit button is clicked.
 */
using UnityEngine;

public class QuitScript : MonoBehaviour {

	public void onClickQuit() {
		Application.Quit ();
	}
}
