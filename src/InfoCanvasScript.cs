/*
 * HUD for the wall counter, the cube-life counter and a five-second quick-solve timer. Each setter
 * replays a pulse animation chosen by its flag, then writes the new value. The timer coroutine
 * fills a slider while the bonus flag is set, and getQuickSolveBonus reports that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class InfoCanvasScript : MonoBehaviour {
	public static InfoCanvasScript instance;

	public GameObject walls;
	public GameObject cubeLife;
	public Text wallsText;
	public Text cubeLifeText;
	private Animator wallsAnimator;
	private Animator cubeLifeAnimator;
	
	public GameObject quickSolveTimer;
	private Slider qstSlider;
	private Animator qstAnimator;
	private bool quickSolveBonusFlag;
	private Coroutine qST;
	private bool hasPlayedFlag;
	private bool disabledFlag;

	void Awake() {
		instance = this;
		// This reads GameMgr.instance, so the game manager must exist before this canvas awakens.
		cubeLifeText.text = GameMgr.instance.getCubeLife().ToString();
		wallsAnimator = walls.GetComponent<Animator> ();
		cubeLifeAnimator = cubeLife.GetComponent<Animator>();
		qstSlider = quickSolveTimer.GetComponent<Slider>();
		qstAnimator = quickSolveTimer.GetComponent<Animator> ();
	}
	public void setWalls(int value, bool collisionFlag) {
		if(!collisionFlag) {
			wallsAnimator.Play ("WallsPulseAnim", -1, 0f);
		} else {
			wallsAnimator.Play ("WallsFailPulseAnim", -1, 0f);
		}
		wallsText.text = "x" + value;
	}
	public void setCubeLife(int value, bool type) {
		if (type) {
			cubeLifeAnimator.Play ("CubeLifePulseAddAnim", -1, 0f);
		} else {
			cubeLifeAnimator.Play ("CubeLifePulseSubAnim", -1, 0f);
		}
		cubeLifeText.text = value.ToString ();
	}

	public void startQuickSolveTimer() {
		if (disabledFlag) {
			qstAnimator.Play ("QuickSolveTimerEnableAnim", -1, 0f);
			disabledFlag = false;
		}
		qST = StartCoroutine(quickSolveTimerCoroutine());
	}

	IEnumerator quickSolveTimerCoroutine() {
		float seconds = 0;
		qstSlider.value = 0;
		quickSolveBonusFlag = true;
		hasPlayedFlag = false;
		// Counts only unpaused time, in 0.05 s real-time steps, which is about 100 steps for five
		// seconds. The clamp snaps any float drift past 5 to exactly 5, so the inequality ends the
		// loop. Past 3.75 s, with the slider at 75%, the alert animation plays once.
		while (seconds != 5) {
			yield return new WaitForSecondsRealtime (0.05f);
			if (!GameMgr.instance.pausedStateFlag) {
				seconds += 0.05f;
			}
			seconds = Mathf.Clamp (seconds, 0, 5);
			if (seconds > 3.75f && hasPlayedFlag == false) {
				qstAnimator.Play ("QuickSolveTimerAlertAnim", -1, 0f);
				hasPlayedFlag = true;
			}
			qstSlider.value = seconds / 5;
		} 
		quickSolveBonusFlag = false;
		disabledFlag = true;
		qstAnimator.Play ("QuickSolveTimerDisableAnim", -1, 0f);
	}

	public void resetQuickSolveTimer() {
		// This stops only the countdown; the bonus flag and the slider keep their current values.
		if (qST != null) {
			StopCoroutine(qST);
		}
	}

	public bool getQuickSolveBonus() {
		return quickSolveBonusFlag;
	}
}
