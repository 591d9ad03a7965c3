/*
 * Spins an object at a random rate of -90 to 89 degrees per second on each axis, and freezes it
 * while GameMgr is paused.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	private float rotAngleX;
	private float rotAngleY;
	private float rotAngleZ;

	void Start () {
		rotAngleX = Random.Range (-90, 90);
		rotAngleY = Random.Range (-90, 90);
		rotAngleZ = Random.Range (-90, 90);
	}

	void Update () {
		if (GameMgr.instance.pausedStateFlag == false) {
			transform.Rotate (new Vector3 (rotAngleX, rotAngleY, rotAngleZ) * Time.deltaTime);
		}
	}
}
