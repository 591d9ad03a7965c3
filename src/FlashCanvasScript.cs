/*
 * Triggers one-shot UI flashes from one place. Awake caches the Animator of each flash object.
 * Each flash method replays its state from the start (layer -1, time 0), so a repeated trigger
 * restarts the animation instead of continuing it. Awake also sets the static instance, so callers
 * such as the power-up buttons depend on it having run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FlashCanvasScript : MonoBehaviour {
	public static FlashCanvasScript instance;

	public GameObject SuccessFlashObject;
	public GameObject FailFlashObject;
	public GameObject PowerUpFlashObject;
	public GameObject WhiteFlashObject;
	public GameObject TimeWarpFlashText;
	public GameObject SolvedFlashText;
	public GameObject LevelUpText;
	public GameObject PushBackText;

	public Text levelUpText;

	private Animator animatorSuccess;
	private Animator animatorFail;
	private Animator animatorPowerUp;
	private Animator animatorWhite;
	private Animator animatorTWText;
	private Animator animatorSolvedText;
	private Animator animatorLevelUpText;
	private Animator animatorPushBackText;


	void Awake() {
		instance = this;
		animatorSuccess = SuccessFlashObject.GetComponent<Animator>();
		animatorFail = FailFlashObject.GetComponent<Animator>();
		animatorPowerUp = PowerUpFlashObject.GetComponent<Animator>();
		animatorWhite = WhiteFlashObject.GetComponent<Animator>();
		animatorTWText = TimeWarpFlashText.GetComponent<Animator>();
		animatorSolvedText = SolvedFlashText.GetComponent<Animator>();
		animatorLevelUpText = LevelUpText.GetComponent<Animator>();
		animatorPushBackText = PushBackText.GetComponent<Animator>();
	}

	public void flashSuccess() {
		animatorSuccess.Play("SuccessFlashAnim", -1, 0f);
	}

	public void flashFail() {
		animatorFail.Play("FailFlashAnim", -1, 0f);
	}
	public void flashPowerUp() {
		animatorPowerUp.Play("PowerUpFlashAnim", -1, 0f);
	}
	public void flashWhite() {
		animatorWhite.Play("WhiteFlashAnim", -1, 0f);
	}
	public void flashTimeWarpText() {
		animatorTWText.Play("TimeWarpFlashTextAnim", -1, 0f);
	}
	public void flashSolvedText() {
		animatorSolvedText.Play("SolvedFlashTextAnim", -1, 0f);
	}
	public void flashLevelUpText(int level) {
		// Writes the text before replaying, so level 3 shows "Level 3!". The state played on the
		// level-up animator is named SolvedFlashTextAnim.
		levelUpText.text = "Level "+level+"!";
		animatorLevelUpText.Play("SolvedFlashTextAnim", -1, 0f);
	}

	public void flashPushBackText() {
		animatorPushBackText.Play("PushBackTextAnim", -1, 0f);
	}
}
