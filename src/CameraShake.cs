using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the main camera on a collision.
/// </summary>
public class CameraShake : MonoBehaviour {
	public static CameraShake instance;

	void Awake () {
		instance = this;
	}

	public void Shake (float duration, float magnitude) {
		StartCoroutine (shakeCamera (duration, magnitude));
	}

	/// <summary>
	/// Moves the camera by random offsets of up to magnitude for duration seconds, then puts it
	/// back.
	/// </summary>
	IEnumerator shakeCamera (float duration, float magnitude) {
		Transform cam = CameraController.instance.transform;
		Vector3 originalPos = cam.position;
		float elapsed = 0f;
		while (elapsed < duration) {
			cam.position = originalPos + new Vector3 (Random.Range (-1f, 1f) * magnitude, Random.Range (-1f, 1f) * magnitude, 0f);
			elapsed += Time.deltaTime;
			yield return null;
		}
		cam.position = originalPos;
	}
}
