using System.Collections;
using UnityEngine;

/// <summary>
/// The time warp: time drops to a crawl at once and rises back to normal over 10 real seconds,
/// with the camera's low-pass filter on and the music's pitch following the time scale.
/// </summary>
public class TimeManager : MonoBehaviour {
	public static TimeManager instance;

	private const float slowTimeScale = 0.1f;
	private const float riseSeconds = 10f;

	private bool timeScalingFlag;
	private bool timeScalingUpFlag;
	private Coroutine scaling;

	void Awake () {
		instance = this;
	}

	public void slowTime () {
		stopTimeScaling ();
		scaling = StartCoroutine (scaleTime ());
	}

	/// <summary>
	/// The scale rises while the game is not paused. It holds at 1 for one frame before the
	/// scaling ends, so the time warp's countdown shows 0.
	/// </summary>
	IEnumerator scaleTime () {
		timeScalingFlag = true;
		Time.timeScale = slowTimeScale;
		CameraController.instance.toggleALPF (true);
		AudioManager.instance.changePitch (AudioManager.instance.music, Time.timeScale);
		while (Time.timeScale < 1f) {
			yield return null;
			if (!GameMgr.instance.pausedStateFlag) {
				timeScalingUpFlag = true;
				Time.timeScale = Mathf.Clamp (Time.timeScale + Time.unscaledDeltaTime * (1f - slowTimeScale) / riseSeconds, slowTimeScale, 1f);
				AudioManager.instance.changePitch (AudioManager.instance.music, Time.timeScale);
			}
		}
		yield return null;
		stopTimeScaling ();
	}

	public void stopTimeScaling () {
		if (scaling != null) {
			StopCoroutine (scaling);
		}
		timeScalingFlag = false;
		timeScalingUpFlag = false;
		Time.timeScale = 1f;
		CameraController.instance.toggleALPF (false);
		AudioManager.instance.changePitch (AudioManager.instance.music, 1f);
	}

	public bool getTimeScaling () {
		return timeScalingFlag;
	}

	public bool getTimeScalingUp () {
		return timeScalingUpFlag;
	}
}
