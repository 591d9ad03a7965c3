/*
 * Keeps one persistent field of debris cubes that spawn on a square frame far ahead and drift
 * toward negative z. Update spawns a cube after each random 0.5 to 1 s interval and moves every
 * active cube at its own speed; both stop while movement is stalled or GameMgr is paused. Cubes
 * past z = -5 are deactivated, and instantiateDebrisCube reuses one of them through
 * checkObjectPool before it instantiates a new cube.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebrisFieldScript : MonoBehaviour {
	/// <summary>
	/// These are parallel lists: debrisSpeedList[i] is the speed of debrisCubeList[i], so their
	/// entries are only added or replaced together.
	/// </summary>
	public List<GameObject> debrisCubeList;
	public List<float> debrisSpeedList;

	public GameObject[] debrisCubeModelArray;

	private bool boostFlag;
	private bool stallMvmtFlag;

	private float timer;
	private float seconds;
	private float maxDuration;

	public static DebrisFieldScript instance;

	/// <summary>
	/// A later copy destroys its own object, which leaves the first field and its cubes as the only
	/// one.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

	}

	void Start () {
		instantiateDebrisCube ();
		timer = 0f;
		maxDuration = Random.Range (0.5f, 1f);
	}

	void Update () {
		timer += Time.deltaTime;
		// The timer resets on every spawn, so the modulo only matters after a stall or pause
		// longer than a minute, when it wraps the elapsed time.
		seconds = timer % 60;

		if (seconds > maxDuration && stallMvmtFlag == false && GameMgr.instance.pausedStateFlag == false) {
			timer = 0f;
			seconds = 0f;
			maxDuration = Random.Range (0.5f, 1f);
			instantiateDebrisCube ();
		}
			
		for (int count = 0; count < debrisCubeList.Count; count++) {
			
			if (debrisCubeList [count].activeSelf == true) {
				Vector3 cubePos = debrisCubeList [count].transform.position;
				if (stallMvmtFlag == false && GameMgr.instance.pausedStateFlag == false) {
					switch (boostFlag) {
					case false:
						cubePos.z -= debrisSpeedList [count] * Time.deltaTime;
						break;
					case true:
						// Boost adds 80 to every speed. A cube at speed 10 covers the 85 units
						// from z = 80 to -5 in 8.5 s normally and in about 0.94 s boosted.
						cubePos.z -= (debrisSpeedList [count]+80f) * Time.deltaTime;
						break;
					}
				}
				debrisCubeList [count].transform.position = cubePos;

				// Deactivation still runs while paused, and inactive cubes stay in the list so
				// they can be reused.
				if (cubePos.z < -5f) {
					debrisCubeList [count].SetActive (false);
				}
			}
		}
	}

	void instantiateDebrisCube() {

		// The integer Range excludes its maximum, so this picks case 1 to 4: a band along the top,
		// right, bottom or left edge of an 80-wide square, always at z = 80.
		int posModel = Random.Range(1,5);
		float posSpeed = Random.Range (5f, 15f);
		Vector3 posXYZ = new Vector3();

		switch (posModel) {
		case 1:
			float randX = Random.Range (-40f, 40f);
			float randYA = Random.Range (15f, 40f);
			float randZA = Random.Range (80f, 80f);
			posXYZ = new Vector3 (randX, randYA, randZA);
			break;
		case 2:
			float randXB = Random.Range (15f, 40f);
			float randYB = Random.Range (-40f, 40f);
			float randZB = Random.Range (80f, 80f);
			posXYZ = new Vector3 (randXB, randYB, randZB);
			break;
		case 3:
			float randXC = Random.Range (-40f, 40f);
			float randYC = Random.Range (-40f, -15f);
			float randZC = Random.Range (80f, 80f);
			posXYZ = new Vector3 (randXC, randYC, randZC);
			break;
		case 4:
			float randXD = Random.Range (-40f, -15f);
			float randYD = Random.Range (-40f, 40f);
			float randZD = Random.Range (80f, 80f);
			posXYZ = new Vector3 (randXD, randYD, randZD);
			break;
		}

		// Picks model 0 to 3, so debrisCubeModelArray needs at least four entries.
		int indexDebrisCubeModelArray = Random.Range (0, 4);

		// check for inactive cube in pool
		int checkPool = checkObjectPool ();
		if (checkPool == -1) {
			// Parenting the cube under this persistent object keeps it alive across scene loads.
			debrisCubeList.Add (Instantiate (debrisCubeModelArray [indexDebrisCubeModelArray], posXYZ, Quaternion.identity));
			debrisCubeList [debrisCubeList.Count - 1].transform.parent = transform;
			debrisSpeedList.Add (posSpeed);
		} else {
			debrisCubeList [checkPool].transform.position = posXYZ;
			debrisCubeList [checkPool].SetActive (true);
			debrisSpeedList [checkPool] = posSpeed;
		}
	}

	/// <summary>
	/// Returns the index of the first inactive cube, or -1 when every cube is active or the list is
	/// empty.
	/// </summary>
	int checkObjectPool() {
		int count = 0;
		foreach (GameObject debrisCube in debrisCubeList) {
			if (debrisCube.activeSelf == false) {
				return count;
			}
			count++;
		}
		return -1;
	}

	public void enableBoost()
	{
		boostFlag = true;
	}

	public void disableBoost()
	{
		boostFlag = false;
	}

	public void setStallMvmt(bool value) {
		stallMvmtFlag = value;
	}
}
