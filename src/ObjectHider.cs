/*
 * Shows or hides an object and all its descendants by recursively toggling each renderer and
 * collider. It responds to switch, hide and unhide messages and plays a matching sound. The
 * visible flag starts true unless hideOnAwake hides everything at Start.
 */
using UnityEngine;

public class ObjectHider : TouchObject {
	public AudioClip hideAudio;
	public AudioClip unhideAudio;
	public bool hideOnAwake;
	public string messageToSwitch;
	public string messageToHide;
	public string messageToUnhide;
	bool visible = true;

	void Start(){
		if (hideOnAwake) {
			visible = false;
			SetVisible (this.gameObject, visible);
		}
	}

	void SetVisible(GameObject obj, bool visible){
		if (obj != null) {
			if (obj.GetComponent<Renderer> () != null) {
				obj.GetComponent<Renderer> ().enabled = visible;
			}
			if (obj.GetComponent<Collider> () != null) {
				obj.GetComponent<Collider> ().enabled = visible;
			}
			for (int i = 0; i < obj.transform.childCount; i++) {
				SetVisible (obj.transform.GetChild (i).gameObject, visible);
			}
		}
	}

	void playAudioClip(bool visible){
		// audioAction is the fallback when the clip for the new state is unset. Nothing plays if
		// all of these clips are null.
		AudioClip cl = audioAction;
		if (visible && unhideAudio != null) {
			cl = unhideAudio;
		}
		if (!visible && hideAudio != null) {
			cl = hideAudio;
		}
		if (cl != null) {
			playAudio (cl);
		}
	}
	protected override void CatchMessage (string message){
		// The three checks are independent, so if two message fields hold the same string, both
		// actions run in this order.
		if (message == messageToSwitch) {
			visible = !visible;
			SetVisible (this.gameObject, visible);
			playAudioClip(visible);
		}
		if (message == messageToHide) {
			visible = false;
			SetVisible (this.gameObject, visible);
			playAudioClip(visible);
		}
		if (message == messageToUnhide) {
			visible = true;
			SetVisible (this.gameObject, visible);
			playAudioClip(visible);
		}
	}

}
