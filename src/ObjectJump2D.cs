/*
 * Plays a short hop, triggered by a tap or a message. The position follows a parabola that peaks
 * at jumpVector halfway through jumpTime and returns to the start at the end. Meanwhile the
 * uniform scale reaches scaleTo at the midpoint and returns as well. Start position and scale are
 * captured at each start and restored exactly on completion, which also sets onTapMessageOn to
 * true.
 */
using UnityEngine;

public class ObjectJump2D : TouchObject {
	public string messageToStart;
	public Vector3 jumpVector = Vector2.one*100;
	public float scaleTo = 1;
	public float jumpTime=1;
	float vx;
	float vy;
	bool onJump;
	Vector3 startPos = Vector3.zero;
	Vector3 startScale = Vector3.one;
	float wx;
	float wy;
	float startTime = -1;
	Vector3 vs = Vector3.zero;
	Vector3 ws = Vector3.zero;

	void Start(){
		startPos = transform.localPosition;
	}

	protected override void Update_This () {
		if (onJump) {
			float t = Time.time - startTime;
			if (t < jumpTime) {
				float dx = vx*t - wx*t*t/2;
				float dy = vy*t - wy*t*t/2;
				Vector3 ds = vs*t - ws*t*t/2;
				transform.localPosition = new Vector3(startPos.x + dx, startPos.y + dy, startPos.z);
				transform.localScale = startScale + ds;
			} else {
				transform.localPosition = startPos;
				transform.localScale = startScale;
				onJump = false;
				onTapMessageOn = true;
			}
		}
	}
	public void StartJump(){
		if (!onJump) {
			startScale = transform.localScale;
			startPos = transform.localPosition;
			startTime = Time.time;
			onJump = true;
			float t = .5f * jumpTime;
			// t is half the jump, so for each axis w = 2X/t² and v = 2X/t. For example, X = 100
			// with jumpTime 1 gives t = 0.5, w = 800, v = 400, so dx is 100 at 0.5 s and 0 at 1 s.
			wx = 2 * jumpVector.x / Mathf.Pow (t, 2);
			vx = jumpVector.x / t + wx * t /2;
			wy = 2 * jumpVector.y / Mathf.Pow (t, 2);
			vy = jumpVector.y / t + wy * t / 2;
			Vector3 ds = scaleTo * Vector3.one - startScale;
			// With vs = 2·ds/t and ws = 2·ds/t², the scale offset equals ds at the midpoint and
			// returns to zero at jumpTime.
			ws = 2 * ds / Mathf.Pow (t, 2);
			vs = 2 * ds / (t);
		}
	}
	protected override void onTapAction (){
		StartJump ();
	}

	protected override void CatchMessage (string message){
		if (message != null && message.Length > 0 && message == messageToStart) {
			StartJump ();
		}
	}
}
