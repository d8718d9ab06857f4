/*
 * Cycles an object between shown and hidden at random intervals, fading its alpha and sliding it
 * by hideVector with iTween. Its collider is enabled only once a fade-in completes and is disabled
 * once a fade-out completes. Start records the initial alpha as the target for showing and can
 * hide the object instantly. Play arms the first deadline. Update_This then alternates between
 * nextVisibleTime and nextInvisibleTime, and only one of them is positive at a time. A tap stops
 * the cycle and any running tweens, and a matching message restarts it.
 */
using UnityEngine;

public class ObjectHideUnhide : TouchObject {
	public bool startOnAwake = false;
	public string messageToStart;
	public float visibleTimeMin = 1;
	public float visibleTimeMax = 3;
	public float invisibleTimeMin = 3;
	public float invisibleTimeMax = 5;
	public float fadeTime = .5f;
	public Vector3 hideVector = Vector3.zero;
	public bool hideFirst = true;
	/// <summary>
	/// -1 means no pending deadline. Play schedules a first deadline only when both are negative,
	/// so resuming after Stop keeps the existing schedule.
	/// </summary>
	float nextVisibleTime = -1;
	float nextInvisibleTime = -1;
	float alphaMax = 1;
	bool stopped = true;

	float  getNextVisibleTime (){
		// The hidden duration comes from the invisible range. For example, at Time.time 10 with a
		// 3–5 range, the object reappears somewhere between 13 and 15.
		return Time.time + Random.Range (invisibleTimeMin, invisibleTimeMax);
	}
	float  getNextInvisibleTime (){
		return Time.time + Random.Range (visibleTimeMin, visibleTimeMax);
	}
	void makeVisible(){
		makeVisible (fadeTime);
	}
	void makeVisible(float dt){
			// MoveTo subtracts hideVector, which undoes the offset that makeInvisible added. The
			// collider comes back only in the oncomplete callback, after the fade ends.
			iTween.FadeTo (this.gameObject, iTween.Hash ("alpha", alphaMax, "time", dt, "easetype", "linear", "oncomplete", "makeVisibleComplete"));
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", transform.localPosition-hideVector, "time", dt, "easetype", "linear"));
	}
	void makeVisibleComplete(){
		Collider cld = GetComponent<Collider> ();
		if (cld != null) {
			cld.enabled = true;
		}
	}
	void makeInvisible(){
		makeInvisible (fadeTime);
	}
	void makeInvisible(float dt){
		if (dt > 0) {
			iTween.FadeTo (this.gameObject, iTween.Hash ("alpha", 0, "time", dt, "easetype", "linear", "oncomplete", "makeInvisibleComplete"));
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", transform.localPosition+hideVector, "time", dt, "easetype", "linear"));
		} else {
			ObjBase.SetAlpha(this.gameObject, 0);
			transform.localPosition += hideVector;
			makeInvisibleComplete();
		}
	}
	void makeInvisibleComplete(){
		Collider cld = GetComponent<Collider> ();
		if (cld != null) {
			cld.enabled = false;
		}
	}
	void Start () {
		// alphaMax is read before any hiding, so makeVisible restores the original alpha rather
		// than a fixed 1.
		alphaMax = this.GetAlpha ();
		if (hideFirst) {
			makeInvisible (0);
		}
		if (startOnAwake) {
			Play();
		}
	}
	public void Play(){
		if ((nextVisibleTime < 0) && (nextInvisibleTime < 0)) {
			if (hideFirst) {
				nextVisibleTime = getNextVisibleTime () + fadeTime;
			} else {
				nextInvisibleTime = getNextInvisibleTime ();
			}
		}
		stopped = false;
	}
	public void Stop(){
		stopped = true;
		// Deadlines are left untouched, so a later Play continues the cycle from them.
		iTween.Stop(this.gameObject);
	}
	protected override void onTapAction(){
		Stop ();
	}
	protected override void Update_This () {
		if (stopped) {
			return;
		}
		if (nextVisibleTime > 0) {
			if (Time.time >= nextVisibleTime) {
				nextVisibleTime = -1;
				nextInvisibleTime = getNextInvisibleTime () + fadeTime;
				makeVisible ();
			}
		} else if (nextInvisibleTime > 0) {
			if (Time.time >= nextInvisibleTime) {
				nextInvisibleTime = -1;
				nextVisibleTime = getNextVisibleTime () + fadeTime;
				makeInvisible ();
			}
		}
	}

	protected override void CatchMessage (string message){
		if (message == messageToStart) {
			Play ();
		}
	}
}
