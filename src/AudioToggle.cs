/*
 * Cycles a button through three audio settings, restores the saved one at start, swaps the button
 * sprite to match and passes each new value to GameMgr.toggleAudioSetting.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioToggle : MonoBehaviour {
	public Sprite offSprite;
	public Sprite onSprite;
	public Sprite sfxSprite;
	public Button button;

	private int audioSetting = 1;

	void Start () {
		// A stored 0 or 1 keeps setting 1 with the sprite set in the scene; larger stored values
		// are adopted and redrawn.
		if (PlayerPrefs.GetInt ("Audio") == 0) {
			audioSetting = 1;
		} else if (PlayerPrefs.GetInt ("Audio") > 1) {
			audioSetting = PlayerPrefs.GetInt ("Audio");
			changeImage ();
		}
	}

	public void onClickAudioToggle() {
		// Steps 1 to 2 to 3 and back to 1; the wrap back to 1 plays a different sound.
		audioSetting++;
		if (audioSetting > 3) {
			audioSetting = 1;
			AudioManager.instance.Play ("Success");
		} else {
			AudioManager.instance.Play ("ButtonSound");
		}
		changeImage ();
		GameMgr.instance.toggleAudioSetting (audioSetting);
	}

	public void changeImage() {
		switch (audioSetting) {
		case 1:
			button.image.sprite = onSprite;
			break;
		case 2:
			button.image.sprite = sfxSprite;
			break;
		case 3:
			button.image.sprite = offSprite;
			break;
		}
	}
}
