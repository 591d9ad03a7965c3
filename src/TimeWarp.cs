/*
 * Time-warp power-up button, hidden in game mode 0. A click slows time and locks the button. A
 * coroutine then counts 10 down to 0 as time speeds back up, and a further 15 s real-time wait
 * re-enables the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeWarp : MonoBehaviour {
	
	public GameObject timeWarpButton;
	public Sprite OffSprite;
	public Sprite OnSprite;
	public Text text;
	public Button button;

	private bool cooldownStartedFlag;
	private PlayerSpawnerScript pss;
	private FrontWallSpawnerScript fws; 
	private Animator animator;

	// Use this for initialization
	void Start () {
		if (GameMgr.instance.getGameMode () == 0) {
			timeWarpButton.SetActive (false);
		}
		fws = FindObjectOfType<FrontWallSpawnerScript> ();
		pss = FindObjectOfType<PlayerSpawnerScript> ();
		animator = GetComponent<Animator>();
	}
	
	public void onClickTimeWarp() {
		// A click is refused while the player is spawning, during the wall spawner's ending phase,
		// when the game is ending, or during a cooldown.
		if (!pss.getIsSpawning () && !fws.getEndingPhase() && !GameMgr.instance.getEndingState () && !cooldownStartedFlag) {
			TimeManager.instance.slowTime ();
			FlashCanvasScript.instance.flashPowerUp ();
			FlashCanvasScript.instance.flashTimeWarpText ();
			button.image.sprite = OffSprite;
			button.interactable = false;
			StartCoroutine (cooldown ());
			cooldownStartedFlag = true;
		}
	}
	IEnumerator cooldown() {
		text.text = "10";
		int lastVal = 10;
		while(TimeManager.instance.getTimeScaling ()) {
			if (TimeManager.instance.getTimeScalingUp ()) {
				// Maps the time scale to the countdown: 0.35 gives 6.5, shown as 6, and 1 gives 0.
				// Only lower values are written, so the number never ticks back up.
				int val = (int)(10 - Time.timeScale / 1f * 10);
				if(val < lastVal) {
					text.text = val.ToString();
					lastVal = val;
				}
			}
			yield return null;
		}
		cooldownStartedFlag = false; 
		text.text = string.Empty;
		button.image.sprite = OnSprite;
		animator.enabled = false;
		button.image.color = new Color (1f, 1f, 1f, 0.5f);
		// The On sprite is back, but the button stays dimmed and cannot be clicked until
		// powerUpCoolDown ends.
		StartCoroutine (powerUpCoolDown ());
	}
	
	IEnumerator powerUpCoolDown() {
		yield return new WaitForSecondsRealtime(15);
		AudioManager.instance.Play("PowerUpReset");
		button.image.color = new Color (1f, 1f, 1f, 0.95f);
		animator.enabled = true;
		button.interactable = true;
	}
}
