/*
 * Push-back power-up button, moved to a fixed anchored position in game mode 0. A click spends one
 * cube life on the front wall spawner's push back when a life remains and the game is not ending.
 * Otherwise it only pulses the counter and plays the empty sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushScript : MonoBehaviour {
	public GameObject push;
	public Button btn;
	private Animator animator;

	private FrontWallSpawnerScript fws;

	// Use this for initialization
	void Start () {
		fws = FindObjectOfType<FrontWallSpawnerScript> ();
		animator = GetComponent<Animator>();
		if(GameMgr.instance.getGameMode () == 0) {
			RectTransform rt = push.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector3(-265,150,0);
		}
	}

	public void onClick() {
		if (GameMgr.instance.getCubeLife () > 0 && !GameMgr.instance.getEndingState ()) {
			FlashCanvasScript.instance.flashPowerUp ();
			FlashCanvasScript.instance.flashPushBackText ();
			fws.doPushBack ();
			AudioManager.instance.Play ("WallPush");
			// The life is subtracted before the HUD update, so the counter shows the reduced
			// value.
			GameMgr.instance.subtractCubeLife ();
			InfoCanvasScript.instance.setCubeLife(GameMgr.instance.getCubeLife (), false);
		} else {
			InfoCanvasScript.instance.setCubeLife(GameMgr.instance.getCubeLife (), false);
			AudioManager.instance.Play ("CubeLifeEmpty");
		}
	}
}
