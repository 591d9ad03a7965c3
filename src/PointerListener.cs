/*
 * Makes the Boost button a hold control. Pressing it sets the wall's boost and turns on the camera
 * warp, but only while its Button is interactable; releasing always clears both. setInteractable
 * lets other scripts switch it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Boost button: held down, it speeds the wall and warps the camera.
/// </summary>
public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public static PointerListener instance;

	private Button button;
	private FrontWallSpawnerScript fws;

	void Awake () {
		instance = this;
		button = GetComponent<Button> ();
	}

	void Start () {
		fws = FindObjectOfType<FrontWallSpawnerScript> ();
	}

	public void OnPointerDown (PointerEventData eventData) {
		if (button.interactable) {
			fws.setBoost (true);
			CameraController.instance.enableWarp ();
		}
	}

	public void OnPointerUp (PointerEventData eventData) {
		fws.setBoost (false);
		CameraController.instance.disableWarp ();
	}

	public void setInteractable (bool value) {
		button.interactable = value;
	}
}
