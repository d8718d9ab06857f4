/*
 * Each frame, rotates the object so its x axis points at a target found by name at Start, ignoring
 * depth. Its x scale is set to distance divided by dist, so a target 600 units away with dist 300
 * gives a scale of 2. A dist of 0 turns the stretching off.
 */
using UnityEngine;

public class ObjectLookAt : ObjBase {
	public string targetName;
	public float dist = 300;
	GameObject target;

	void Start(){
		target = GameObject.Find (targetName);
	}
	void Update(){
		Vector3 targetPos = target.transform.position;
		targetPos.z = transform.position.z;
		Vector3 dPos = targetPos - transform.position;
		transform.rotation = Quaternion.FromToRotation (Vector3.right, dPos);
		if (dist != 0) {
			transform.localScale = new Vector3(dPos.magnitude/dist, 1, 1);
		}
	}
}
