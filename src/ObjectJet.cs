/*
 * Repeatedly launches the object from its start position a distance of distMax in a random
 * direction between angleFrom and angleTo degrees, taking time seconds. It can optionally fade out
 * during the flight. On arrival it snaps back, resets alpha to 1 and launches again while started
 * is set. The stop message only clears that flag, so the current flight still finishes.
 */
using UnityEngine;

public class ObjectJet : ObjBase {
	public string messageToStart;
	public string messageToStop;
	public float angleFrom = -45;
	public float angleTo = 45;
	public float distMax = 200;
	public float time = .5f;
	public bool fade;
	public bool startOnAwake = true;
	Vector3 startPos;
	bool started;

	void Start(){
		if (startOnAwake) {
			StartJet();
		}
	}
	public void StartJet(){
		// The start position is re-read on each launch. onJetComplete has just restored it, so it
		// stays fixed across flights.
		startPos = transform.localPosition;
		started = true;
		float a = Random.Range (angleFrom, angleTo) * Mathf.PI / 180;
		// For example, an angle of 0 with distMax 200 puts the end point 200 units to the right of
		// the start.
		float x = startPos.x + distMax * Mathf.Cos (a);
		float y = startPos.y + distMax * Mathf.Sin (a);
		Vector3 endPos = new Vector3 (x, y, startPos.z);
		iTween.MoveTo(this.gameObject, iTween.Hash("position", endPos, "time", time, "islocal", true, "easetype", "linear", "oncomplete", "onJetComplete"));
		if (fade) {
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", time, "easetype", "linear"));
		}
	}
	void onJetComplete(){
		transform.localPosition = startPos;
		this.SetAlpha (1);
		if (started) {
			StartJet();
		}
	}
	protected override void CatchMessage (string message){
		if (message == messageToStart && !started) {
			StartJet();
		}
		if (message == messageToStop) {
			started = false;
		}
	}
}
