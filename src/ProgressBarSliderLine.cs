/*
 * Stretches a filler's x scale by the clamped fraction, keeping y and z, and updates the base text
 * counter. The filler is the assigned one, the only child, or a deep search for "filler".
 */
using UnityEngine;

public class ProgressBarSliderLine : ProgressBar
{
	public GameObject filler;
	
	void Awake(){
		if(filler==null)
		{
			if(transform.childCount==1)
				filler = transform.GetChild(0).gameObject;
			else
			{
				filler = findWithNameDeep("filler");
			}
		}

		// The scale at Awake counts as full.
		scaleBase = filler.transform.localScale;
		if(currCount<0)
			currCount=0.0f;
	}

	private Vector3 scaleBase = Vector3.one;

	protected override void Redraw(float count, bool inverted)
	{
		currCount = count;

		float v = Mathf.Max(0.0f,Mathf.Min(1.0f, count / maxCount)); 
		if(inverted)
			v = 1.0f-v;

		filler.transform.localScale = new Vector3(scaleBase.x * v, scaleBase.y, scaleBase.z);

		SetTxtCounter(count);
	}
}
