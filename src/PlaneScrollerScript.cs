using UnityEngine;

/// <summary>
/// The body shared by PlaneScrollerScriptTop and PlaneScrollerScriptBottom: the plane's texture
/// scrolls towards the camera, faster while boosted, not at all while stalled or paused, as
/// DebrisFieldScript moves its cubes.
/// </summary>
public class PlaneScrollerScript : MonoBehaviour {
	private const float scrollSpeed = 0.5f;
	private const float boostScrollSpeed = 8f;

	private Material material;
	private bool boostFlag;
	private bool stallMvmtFlag;

	void Start () {
		material = GetComponent<Renderer> ().material;
	}

	void Update () {
		if (!stallMvmtFlag && !GameMgr.instance.pausedStateFlag) {
			Vector2 offset = material.mainTextureOffset;
			if (boostFlag) {
				offset.y -= boostScrollSpeed * Time.deltaTime;
			} else {
				offset.y -= scrollSpeed * Time.deltaTime;
			}
			material.mainTextureOffset = offset;
		}
	}

	public void enableBoost () {
		boostFlag = true;
	}

	public void disableBoost () {
		boostFlag = false;
	}

	public void setStallMvmt (bool value) {
		stallMvmtFlag = value;
	}
}
