/*
 * Cycles its own button through graphics quality levels 1 to 3 (high, medium and low sprites),
 * restores the saved level at start and passes each choice to GameMgr.toggleGfxQuality.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsQualityToggle : MonoBehaviour {

	public Sprite hqSprite;
	public Sprite mqSprite;
	public Sprite lqSprite;

	private Button button;
	private int gfxQual = 1;

	void Start () {
		button = GetComponent<Button> ();

		// A stored 0 or 1 keeps level 1 and the sprite set in the scene.
		if (PlayerPrefs.GetInt ("Gfx") == 0) {
			gfxQual = 1;
		} else if(PlayerPrefs.GetInt("Gfx") > 1) {
			gfxQual = PlayerPrefs.GetInt ("Gfx");
			changeImage ();
		}
	}

	public void onClickToggle() {
		AudioManager.instance.Play ("ButtonSound");
		gfxQual++;
		if (gfxQual > 3) {
			gfxQual = 1;
		}
		changeImage ();
		GameMgr.instance.toggleGfxQuality (gfxQual);
	}

	public void changeImage() {
		switch (gfxQual) {
		case 1:
			button.image.sprite = hqSprite;
			break;
		case 2:
			button.image.sprite = mqSprite;
			break;
		case 3:
			button.image.sprite = lqSprite;
			break;
		}
	}
}
