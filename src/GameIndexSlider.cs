/*
 * Lets the player drag the level map along slideDirection and scrolls it to a point on request,
 * keeping the position between minPos and maxPos on the sliding axes only. The bounds are computed
 * lazily by init, either in Start or in the first FocusOn, whichever comes first. A tweened focus
 * locks out dragging until the tween's completion calls Unlock.
 */
using UnityEngine;

public class GameIndexSlider : ObjBase {

	public Vector2 slideDirection = Vector3.up;

	Vector3 minPos;
	Vector3 maxPos;
	bool ready = false;

	Vector3 startPos;
	Vector2 startTouchPos = TouchObject.NULL_VECTOR2;
	float minDist = -1;
	bool isLocked = false;

	void Start () {
		if (!ready) init ();
	}

	void init () {
		maxPos = this.transform.position;
		// A unit direction takes its range from the farthest child. Any other length is used as
		// the range itself: (0, 5) gives minPos = maxPos - (0, 5), and only then is the direction
		// normalized.
		if (slideDirection.magnitude == 1f) {
			Vector3 maxObjectPos = GetMaxPos(this.transform);

			Vector3 dv = maxObjectPos - maxPos + Vector3.right * slideDirection.x * Screen.width/2;
			minPos = maxPos - dv;
		} else {
			minPos = maxPos - (Vector3)slideDirection;
		}
		slideDirection.Normalize();

		// A drag must pass a tenth of the screen width before the map moves, so taps do not scroll
		// it.
		minDist = Screen.width / 10f;

		ready = true;
	}

	/// <summary>
	/// Walks the whole hierarchy and returns the largest x and y found; z stays the root's.
	/// </summary>
	Vector3 GetMaxPos (Transform transform) {

		Vector3 res = transform.position;

		if (transform.childCount > 0) {
			for (int i=0; i < transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				Vector3 maxChildPos = GetMaxPos (child);
				res.x = Mathf.Max (res.x, maxChildPos.x);
				res.y = Mathf.Max (res.y, maxChildPos.y);
			}
		}

		return res;
	}

	public void Lock () {
		isLocked = true;
	}


	public void Unlock () {
		isLocked = false;
	}

	/// <summary>
	/// Offsets the slider by -posTo, clamped per sliding axis; the other axes keep their current
	/// values.
	/// </summary>
	public void FocusOn (Vector3 posTo, float dt) {
		if (!ready)	init ();

		Vector3 pos = this.transform.position - posTo;

		pos.x = slideDirection.x != 0 ? Mathf.Min (Mathf.Max (pos.x, minPos.x), maxPos.x) : this.transform.position.x;
		pos.y = slideDirection.y != 0 ? Mathf.Min (Mathf.Max (pos.y, minPos.y), maxPos.y) : this.transform.position.y;
		pos.z = this.transform.position.z;

		if (dt > 0) {
			Lock ();

			// iTween calls Unlock by name on this object when the tween ends.
			iTween.MoveTo (this.gameObject, iTween.Hash(
				"position", pos,
				"time", dt,
				"easetype", iTween.EaseType.easeInOutQuad,
				"oncomplete", "Unlock"
				));
		} else {
			this.transform.position = pos;
		}
	}

	public void FocusOn (Vector3 posTo) {
		FocusOn (posTo, 0);
	}

	/// <summary>
	/// The first touched frame records the start points. Later frames move by the touch delta, with
	/// components zeroed off the sliding axes. Releasing resets the start so the next drag begins
	/// fresh.
	/// </summary>
	void Update () {
		Vector2 touchPoint = TouchObject.getTouchPoint();

		if (!isLocked && touchPoint != TouchObject.NULL_VECTOR2) {
			if (startTouchPos != TouchObject.NULL_VECTOR2) {
				Vector2 dv = touchPoint - startTouchPos;
				dv.x *= slideDirection.x;
				dv.y *= slideDirection.y;

				if (dv.magnitude > minDist){
					Vector3 pos = startPos + (Vector3)dv;
					pos.x = slideDirection.x != 0 ? Mathf.Min (maxPos.x, Mathf.Max (minPos.x, pos.x)) : startPos.x;
					pos.y = slideDirection.y != 0 ? Mathf.Min (maxPos.y, Mathf.Max (minPos.y, pos.y)) : startPos.y;

					this.transform.position = pos;
				}
			}
			else {
				startTouchPos = touchPoint;
				startPos = this.transform.position;
			}
		} else {
			startTouchPos = TouchObject.NULL_VECTOR2;
		}
	}

}
