/*
 * Shows a four-page tutorial. On first run it pops up by itself after 1.5 real seconds and pauses
 * the game through GameMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialCanvasScript : MonoBehaviour {
	public Sprite page1;
	public Sprite page2;
	public Sprite page3;
	public Sprite page4;
	public GameObject tutorialImage;
	public GameObject tutorialExitButton;
	 
	private Image img;
	/// <summary>
	/// Holds the next page to show. onClickShow sets it to 2 after drawing page 1, and it stays at
	/// 5 once the tutorial is closed.
	/// </summary>
	private int pageNo = 1;

	void Start() {
		img = tutorialImage.GetComponent<Image> ();

		if (PlayerPrefs.GetInt ("Firstrun") == 0) {
			StartCoroutine (delayPopup ());
		}
	}

	public void onClickHide() {
		switch (pageNo) {
		case 2:
			img.sprite = page2;
			pageNo++;
			break;
		case 3:
			img.sprite = page3;
			pageNo++;
			break;
		case 4:
			img.sprite = page4;
			pageNo++;
			break;
		case 5:
			tutorialImage.SetActive (false);
			tutorialExitButton.SetActive (false);

			// Only the first close marks Firstrun and calls pauseGame again; later viewings just
			// hide the tutorial.
			if (PlayerPrefs.GetInt ("Firstrun") == 0) {
				PlayerPrefs.SetInt ("Firstrun", 1);
				GameMgr.instance.pauseGame ();
			}
			break;
		}
	}

	public void onClickShow() {
		img.sprite = page1;
		pageNo = 2;
		tutorialImage.SetActive (true);
		tutorialExitButton.SetActive (true);
	}

	IEnumerator delayPopup()
	{
		// This is a realtime wait, so a zero time scale does not stall it.
		yield return new WaitForSecondsRealtime (1.5f);
		GameMgr.instance.pauseGame ();
		onClickShow ();
	}
}
