using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks on the coming wall where each active player cube will meet it. The lights are pooled
/// like the player's cubes: those past the cube count are hidden for reuse.
/// </summary>
public class LandingLightsScript : MonoBehaviour {
	public static LandingLightsScript instance;

	public GameObject landingLight;
	private List<GameObject> lightList = new List<GameObject> ();

	private PlayerSpawnerScript pss;
	private FrontWallSpawnerScript fws;
	private bool pausedStateFlag;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// While not paused the lights keep to the wall's z as it moves.
	/// </summary>
	void Update () {
		if (!pausedStateFlag) {
			foreach (GameObject lightObject in lightList) {
				Vector3 pos = lightObject.transform.position;
				pos.z = getWall ().getDistance ();
				lightObject.transform.position = pos;
			}
		}
	}

	private FrontWallSpawnerScript getWall () {
		if (fws == null) {
			fws = FindObjectOfType<FrontWallSpawnerScript> ();
		}
		return fws;
	}

	public void recalcPositions () {
		if (pss == null) {
			pss = FindObjectOfType<PlayerSpawnerScript> ();
		}
		for (int i = 0; i < pss.getCurrIndex (); i++) {
			Vector3 cubePos = pss.playerCubeList [i].transform.position;
			Vector3 pos = new Vector3 (cubePos.x, cubePos.y, getWall ().getDistance ());
			if (i == lightList.Count) {
				lightList.Add (Instantiate (landingLight, pos, Quaternion.identity));
				lightList [i].transform.parent = transform;
			} else {
				lightList [i].transform.position = pos;
				lightList [i].SetActive (true);
			}
		}
		for (int i = pss.getCurrIndex (); i < lightList.Count; i++) {
			lightList [i].SetActive (false);
		}
	}

	public void setPausedState (bool value) {
		pausedStateFlag = value;
	}
}
