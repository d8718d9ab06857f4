/*
 * Turns a needle child to an angle between angleMin and angleMax, in proportion to count/maxCount
 * clamped to 0–1, instead of drawing pips.
 */
using UnityEngine;

public class ProgressBarAnalog : ProgressBar
{
	public float angleMin = -45;
	public float angleMax = 45;
	public string arrowName = "arrow";

	private GameObject arrow;
	protected override void Redraw(float count, bool inverted)
	{
		if(arrow==null)
			arrow = findWithNameDeep(arrowName);

		float v = Mathf.Min(1.0f,Mathf.Max(0.0f, count / maxCount));
		float angle = angleMin + (angleMax-angleMin) * v;
		// Flips the sign into Unity's 0–360 Z range, e.g. 45 becomes 315 and -45 becomes 45. The
		// needle is then rotated by its difference from the current Z.
		if(angle>0.0f)
			angle = 360.0f-angle;
		else
			angle = -angle;

		float da = angle-arrow.transform.rotation.eulerAngles.z;

		arrow.transform.Rotate(new Vector3(0.0f,0.0f, da));
	}
}
