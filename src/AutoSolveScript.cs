/*
 * Runs the auto-solve power-up button. A click, when the game is not ending and no checkpoint wall
 * is up, flashes the power-up and solved text, greys the button out and starts a real-time
 * cooldown that re-enables it. disableButton and enableButton force either state, and both cancel
 * a pending cooldown first so it cannot change the button later.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class AutoSolveScript : MonoBehaviour {
	public static AutoSolveScript instance;

	public Button button;
	private Animator animator;
	private Coroutine cooldown;
	
	void Start() {
		instance = this;
		animator = GetComponent<Animator>();
	}
	
	public void onClick() {
		if (!GameMgr.instance.getEndingState () && !GameMgr.instance.getIfCheckpointWall()) {
			FlashCanvasScript.instance.flashPowerUp ();
			FlashCanvasScript.instance.flashSolvedText ();
			animator.enabled = false;
			button.interactable = false;
			button.image.color = new Color(1f, 1f, 1f, 0.5f);
			cooldown = StartCoroutine(powerUpCoolDown());
		}
	}
	public void disableButton() {
		if (cooldown != null) {
			StopCoroutine( cooldown );
		}
		animator.enabled = false;
		button.interactable = false;
		button.image.color = new Color(1f, 1f, 1f, 0.5f);
	}
	public void enableButton() {
		if (cooldown != null) {
			StopCoroutine( cooldown );
		}
		AudioManager.instance.Play("PowerUpReset");
		button.image.color = new Color(1f, 1f, 1f, 0.95f);
		animator.enabled = true;
		button.interactable = true;
	}
	/// <summary>
	/// The wait uses real time, so a slowed Time.timeScale does not stretch it: 15 s in game mode 1
	/// and 60 s otherwise. If a checkpoint wall is up when the wait ends, the button stays
	/// disabled.
	/// </summary>
	IEnumerator powerUpCoolDown() {
		if(GameMgr.instance.getGameMode () == 1) {
			yield return new WaitForSecondsRealtime(15);
		} else {
			yield return new WaitForSecondsRealtime(60);
		}
		if(!GameMgr.instance.getIfCheckpointWall()) {
			AudioManager.instance.Play("PowerUpReset");
			button.image.color = new Color (1f, 1f, 1f, 0.95f);
			animator.enabled = true;
			button.interactable = true;
		}
	}
}
