/*
 * Fades the picture to 0.1 alpha for unavailable locations and passes location and callback to the
 * control.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapItem : MonoBehaviour {

	public Image       pic;
	public ControlItem control;

	public void Set(RecordLocation location, System.Action <string> onTap) {
		float alpha = location.IsAvailable() ? 1f : 0.1f;
		pic.color = new Color(pic.color.r, pic.color.g, pic.color.b, alpha);
		control.Set(location, onTap);
	}
}
