/*
 * Scales the first child from its starting scale by the clamped fill fraction, either tweened
 * linearly over scaleTime or set at once.
 */
using UnityEngine;

public class ProgressBarScale : ProgressBar {

	public float scaleTime = 0.0f;

	void Awake(){
		filler = transform.GetChild(0).gameObject;
		scaleBase = filler.transform.localScale;
		if(currCount<0)
			currCount=0.0f;
	}

	private GameObject filler;
	private Vector3 scaleBase = Vector3.one;

	protected override void Redraw(float count, bool inverted)
	{
		// Keeps currCount in step when Redraw is called directly.
		currCount = count;

		float v = Mathf.Max(0.0f,Mathf.Min(1.0f, count / maxCount)); 
		if(inverted)
			v = 1.0f-v;

		Vector3 ns = scaleBase * v;

		// Stops any running tween so the new target replaces it.
		iTween.Stop (filler);
		if(scaleTime>0.0f)
		{
			iTween.ScaleTo(filler, iTween.Hash("scale", ns, "time", scaleTime, "easetype","linear"));
		}
		else
			filler.transform.localScale = ns;
	}
}
