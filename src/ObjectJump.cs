/*
 * Makes an object jump vertically along a parabola computed each frame from elapsed time. When
 * limited, it returns to its start after jumpTime and can loop. When not limited, it keeps falling
 * past the start until it drops below the bottom of the screen. Jump events go out both through
 * Action callbacks carrying the instance id and through SendMessage with configurable names.
 * onTapMessageOn stays false during a jump, and StopJump restores it.
 */
using UnityEngine;
using System;

public class ObjectJump : TouchObject {
	public AudioClip audioOnLimit;
	public string messageToStart;
	public string messageToStop;
	public string onLoopMessage;
	public string onLimitMessage;
	public string onFinishMessage;
	public bool startOnAwake;
	public bool loop;
	public float screenDY;
	public float jumpHeight = 200;
	public float jumpTime=1;
	public bool limited = true;
	public Action<int> onJumpFinish;
	public Action<int> onJumpLoop;
	public Action<int> onJumpLimit;
	float v;
	bool onJump;
	float w;
	Vector3 startPos = Vector3.zero;
	float startTime = -1;
	bool stopJump;

	void Start(){
		if (startOnAwake) {
			onTapAction();
		}
	}

	protected override void Update_This () {
		if (onJump) {
			onTapMessageOn = false;
			float t = Time.time - startTime;
			// The offset is dy = v·t − w·t²/2. onTapAction chooses v and w so that dy returns to 0
			// at jumpTime.
			float dy = v*t - w*t*t/2;
			if (!limited || t < jumpTime){
				transform.localPosition = new Vector3(startPos.x, startPos.y + dy, startPos.z);
			}
			if (t>= jumpTime) {

				// A limited jump snaps back to the start. It then loops unless looping is off or a
				// stop message has arrived.
				if (limited) {
					transform.localPosition = startPos;
					if (loop && !stopJump){
						startTime = Time.time;
						if (onJumpLoop != null){
							onJumpLoop(gameObject.GetInstanceID());
						};
						SendMessage (onLoopMessage);
					} else {
						StopJump();
					}
				} else if (transform.position.y + screenDY <= screenToWorldY(-Screen.height/2f)){
					StopJump();
					playAudio(audioOnLimit);
					if (onJumpLimit != null){
						onJumpLimit.Invoke (gameObject.GetInstanceID());
					}
					SendMessage(onLimitMessage);
				}
			}
		}
	}
	public void StartJump(){
		if (!onJump) {
			onTapAction ();
			playAudio (audioAction);
		}
	}
	public void StopJump(){
		onJump = false;
		onTapMessageOn = true;
		if (onJumpFinish != null) {
			onJumpFinish (gameObject.GetInstanceID ());
		}
		SendMessage (onFinishMessage);
	}
	protected override void onTapAction (){
		if (!onJump) {
			// t is half the jump. For example, with jumpTime 1 and jumpHeight 200: t = 0.5, w =
			// 1600, v = 800. That gives dy = 200 at 0.5 s (the peak) and dy = 0 at 1 s.
			float t = .5f * jumpTime;
			w = 2 * jumpHeight / Mathf.Pow (t, 2);
			v = jumpHeight / t + w * t / 2;
			startPos = transform.localPosition;
			startTime = Time.time;
			stopJump = false;
			onJump = true;
		}
	}



	protected override void CatchMessage (string message){
		// An empty or null messageToStart never triggers a jump.
		if (message != null && message.Length > 0 && message == messageToStart) {
			StartJump();
		}
		if (message == messageToStop) {
			// This only sets a flag, so a looping limited jump ends at its next landing rather
			// than immediately.
			stopJump = true;
		}
	}
}
