/*
 * Toggles between the NORMAL and HARD game modes, updates the label and passes 0 or 1 to
 * GameMgr.setGameMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChangeScript : MonoBehaviour {
	public Text text;

	private int level;

	void Start () {
		level = PlayerPrefs.GetInt ("GMode");
		if (level == 1) {
			text.text = "HARD";
		}
	}

	public void toggleLevel()
	{
		AudioManager.instance.Play ("ButtonSound");
		// Any level other than 0 switches to 0.
		if (level == 0) {
			level = 1;
			text.text = "HARD";
			GameMgr.instance.setGameMode (1);
		} else {
			level = 0;
			text.text = "NORMAL";
			GameMgr.instance.setGameMode (0);
		}
	}
} 
