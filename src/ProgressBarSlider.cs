/*
 * Slides the first child along x across scaleWidth, centred on 0, without clamping. With width 100
 * and max 10: count 0 gives -50, count 5 gives 0 and count 10 gives 50.
 */
using UnityEngine;

public class ProgressBarSlider : ProgressBar
{
	public float scaleWidth = 100.0f;

	void Awake()
	{
		pointer = transform.GetChild(0).gameObject;
	}

	private GameObject pointer;

	protected override void Redraw(float count, bool inverted)
	{
		float v = count * scaleWidth / maxCount - scaleWidth/2.0f;

		Vector3 pos = pointer.transform.localPosition;
		pos.x = v;
		pointer.transform.localPosition = pos;
	}
}
