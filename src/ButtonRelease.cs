/*
 * Stops the camera from reacting to a touch that began on a UI button. Once called, it sets the
 * camera's button-pressed flag every frame until every finger lifts, and isRunningFlag keeps a
 * second watcher from starting meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonRelease : MonoBehaviour {
	private bool isRunningFlag;

	public void buttonRelease() {
		if(!isRunningFlag) {
			isRunningFlag = true;
			StartCoroutine(buttonReleaseDetect ());
		}
	}
	private IEnumerator buttonReleaseDetect() {
		while(Input.touchCount > 0) {
			CameraController.instance.setButtonPressed(true);
			yield return null;
		}
		CameraController.instance.setButtonPressed(false);
		isRunningFlag = false;
	}
}
