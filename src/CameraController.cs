/*
 * Persistent touch camera that always looks at the world origin. In scene 1, one finger pans
 * inside a ±5 box and two fingers pinch the field of view between 60 and 120. While warp is on,
 * the Warp particles play and the field of view is pushed toward 100. Turning warp off can ease it
 * back to the value saved when warp began. It also plays scene-switch animations, fades in the
 * main menu canvas and toggles global volume and a low-pass filter.
 */
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour {
	static readonly float PanSpeed = 20f;
	static readonly float ZoomSpeedTouch = 0.1f;
	static readonly float[] BoundsX = new float[]  { -5f, 5f };
	static readonly float[] BoundsY = new float[]  { -5f, 5f };
	static readonly float[] ZoomBounds = new float[]{ 60f, 120f };
	
	private Camera cam;
	private Vector3 lastPanPosition;
	private int panFingerId; 

	private bool wasZoomingLastFrameFlag;
	private Vector2[] lastZoomPositions;
	
	public GameObject Warp;
	private ParticleSystem ps;
	private bool psIsEnabledFlag;
	private float timer;
	private float seconds;
	private float targetFOV;
	private bool FOVResettingFlag = false;

	private Animator animator;
	/// <summary>
	/// ButtonRelease sets this flag while a touch that started on a UI button is still down, so
	/// that touch neither pans nor zooms.
	/// </summary>
	private bool buttonPressedFlag;

	private bool warpFlag;

	private AudioLowPassFilter alpf;

	private MainMenuCanvasScript mmcs;

	public static CameraController instance;
	
	/// <summary>
	/// Only the first instance survives. Later copies destroy themselves and return before setting
	/// any state, and the survivor and its Warp object persist across scene loads.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(Warp);
		
		cam = GetComponent<Camera>();
		psIsEnabledFlag = false;
	}
	
	void Start() {
		alpf = GetComponent<AudioLowPassFilter>();
		ps = Warp.GetComponent<ParticleSystem>();
		ps.Stop();
		resetCamCoords();
		transform.LookAt(Vector3.zero);
		if (animator == null) {
			animator = gameObject.GetComponent<Animator>();
		}
	}
	
	void Update() {
		// Touch input runs only in scene 1, and not during warp or pause. LookAt runs every frame
		// so that a pan still leaves the camera aimed at the origin.
		if (GameMgr.instance.getCurrentSceneID() == 1 && !warpFlag && !GameMgr.instance.pausedStateFlag) {
			HandleTouch();
		}
		if (warpFlag) {
			enableWarpEffect();
		}
		transform.LookAt(Vector3.zero);
	}
	
	void HandleTouch() {
		if (!buttonPressedFlag) {
			switch (Input.touchCount) {
	
			case 1: // Panning
				wasZoomingLastFrameFlag = false;
	
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Began) {
						lastPanPosition = touch.position;
						panFingerId = touch.fingerId;
					} else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved) {
						PanCamera(touch.position);
					}

				break;
	
			case 2: // Zooming
				Vector2[] newPositions = new Vector2[]{Input.GetTouch(0).position, Input.GetTouch(1).position};
				// The first frame with two fingers only records their positions, so the pinch is
				// measured against a real earlier frame and not against positions left over from a
				// previous pinch.
				if (!wasZoomingLastFrameFlag) {
					lastZoomPositions = newPositions;
					wasZoomingLastFrameFlag = true;
				} else {
					float newDistance = Vector2.Distance(newPositions[0], newPositions[1]);
					float oldDistance = Vector2.Distance(lastZoomPositions[0], lastZoomPositions[1]);
					float offset = newDistance - oldDistance;
	
					ZoomCamera(offset, ZoomSpeedTouch);
	
					lastZoomPositions = newPositions;
				}
				break;

			default:
	
				wasZoomingLastFrameFlag = false;
				break;
			}
		}
	}

	void PanCamera(Vector3 newPanPosition) {
		// The drag becomes a viewport fraction scaled by PanSpeed. Dragging half the screen width
		// to the left gives 0.5, which moves the camera 10 units right before the ±5 clamp.
		Vector3 offset = cam.ScreenToViewportPoint(lastPanPosition - newPanPosition);
		Vector3 move = new Vector3(offset.x * PanSpeed, offset.y * PanSpeed, 0);
		transform.Translate(move, Space.World);
		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp (transform.position.x, BoundsX [0], BoundsX [1]);
		pos.y = Mathf.Clamp (transform.position.y, BoundsY [0], BoundsY [1]);
		transform.position = pos;
		lastPanPosition = newPanPosition;
	}
	
	void ZoomCamera(float offset, float speed) {
		if (offset == 0) {
			return;
		}
		// Spreading the fingers gives a positive offset, which lowers the field of view and zooms
		// in: a 50-pixel spread at speed 0.1 takes 90 to 85.
		cam.fieldOfView = Mathf.Clamp (cam.fieldOfView - offset * speed, ZoomBounds [0], ZoomBounds [1]);
	}

	/// <summary>
	/// On the first warp frame it starts the particles, resets the timer and, unless a reset is
	/// still running, stores the current field of view as the return target. Each frame the field
	/// of view then moves a growing fraction of its gap to 100. At 80 with 0.1 s elapsed it becomes
	/// 82, and once the timer reaches 1 s it lands on 100.
	/// </summary>
	void enableWarpEffect() {
		if (cam.fieldOfView < 100) {
			if (!psIsEnabledFlag) {
				ps.Play ();
				psIsEnabledFlag = true;
				timer = 0;
				seconds = 0;
				if(!FOVResettingFlag) {
					targetFOV = cam.fieldOfView;
				}
			}
			timer += Time.deltaTime;
			seconds = timer % 60; 
			float t = cam.fieldOfView + (seconds / 1.0f) * (100f - cam.fieldOfView);
			t = Mathf.Clamp (t, 60f, 100f);
			cam.fieldOfView = t;
		} else if (!psIsEnabledFlag) {
			ps.Play ();
			psIsEnabledFlag = true;
		}
	}
	/// <summary>
	/// If the field of view has already reached 100, it only stops the particles. Below 100 it also
	/// resets the timer and, if no reset is running yet, starts easing back to the stored target.
	/// </summary>
	void disableWarpEffect() {
		if (cam.fieldOfView < 100) {
			if (psIsEnabledFlag) {
				ps.Stop();
				psIsEnabledFlag = false;
				timer = 0;
				seconds = 0;
				if(!FOVResettingFlag) {
					StartCoroutine(resetFOV (targetFOV));
					FOVResettingFlag = true;
				}
			}
		} else if (psIsEnabledFlag) {
			ps.Stop();
			psIsEnabledFlag = false;
		}
	}
	IEnumerator resetFOV(float targetFOV) {
		// Eases toward the target the same way the warp eases up, but pauses while the particles
		// are on again. FOVResettingFlag stays set until the target is reached, which keeps
		// enableWarpEffect from replacing the target with an in-between value.
		while (!Mathf.Approximately (targetFOV, cam.fieldOfView)) {
			if (!psIsEnabledFlag) {
				timer += Time.deltaTime;
				seconds = timer % 60; 
				float t = cam.fieldOfView - (seconds / 1.0f) * (cam.fieldOfView - targetFOV);
				t = Mathf.Clamp (t, 60f, 100f);
				cam.fieldOfView = t;
			}
			yield return null;
		}
		FOVResettingFlag = false;
	}

	public void switchSceneAnim() {
		// The animator is fetched here as well, so the call works even if Start has not run yet.
		if (animator == null) {
			animator = gameObject.GetComponent<Animator>();
		}
		turnAnimatorOn ();
		if (GameMgr.instance.getCurrentSceneID() == 0) {
			animator.Play("CameraSwitchSceneAnim", -1, 0);
		} else {
			animator.Play("CameraSwitchSceneAnim2", -1, 0);
		}
	}

	public void switchScene() {
		GameMgr.instance.switchScene ();
	}

	public void turnOnCanvasAnim() { 
		StartCoroutine (getMainMenuCanvasScript ());
	}

	IEnumerator getMainMenuCanvasScript() { 
		// Polls once per frame until an active MainMenuCanvasScript can be found, then fades it
		// in.
		while (mmcs == null) {
			mmcs = FindObjectOfType<MainMenuCanvasScript>();
			yield return null;
		}
		mmcs.fadeInCanvas ();
	}

	public void turnAnimatorOff() {
		animator.enabled = false;
	}
	public void turnAnimatorOn() {
		animator.enabled = true;
	}
	public void setButtonPressed(bool value) {
		buttonPressedFlag = value;
	}
	public void enableWarp() {
		warpFlag = true;
	}
	public void disableWarp() {
		warpFlag = false;
		disableWarpEffect ();
	}
	public void toggleVolumeMute(bool stateFlag) {
		if (stateFlag) {
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = 1;
		}
	}

	public void toggleALPF(bool stateFlag) {
		if (stateFlag) {
			alpf.enabled = true;
		} else {
			alpf.enabled = false;
		}
	}

	public void resetCamCoords() {
		transform.position = new Vector3(0, 0f, -7f);
	}
}
