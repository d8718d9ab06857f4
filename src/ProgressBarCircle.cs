/*
 * Shows the count as a material cutoff on a "circle" child plus a text label. The string overloads
 * let the label differ from the number. init runs in Awake and again from SetCount if needed.
 */
using UnityEngine;

public class ProgressBarCircle : ProgressBar
{
	public string circleName = "circle";
	public string txtName = "txt";

	private GameObject circle;
	private ObjectText txt;

	void Awake()
	{
		init();
	}

	void Start()
	{
		if(!ready)
			init();
		ready = true;
	}

	private void init()
	{
		circle = findWithNameDeep(circleName);

		GameObject t = findWithNameDeep(txtName);
		if(t!=null)
			txt = t.GetComponent<ObjectText>();

		ready = true;
	}

	public void SetCount(int count, string strCount)
	{
		currCount = count;
		if(!ready)
			init();
		// Draws even before Start, since init has just set ready.
		Redraw(count, strCount, invertedScale);
	}
	protected override void Redraw(float count, bool invert)
	{
		Debug.Log("--- "+count);
		Redraw(count, count.ToString(), invert);
	}
	protected void Redraw(float count, string strCount, bool invert)
	{
		int val = Mathf.RoundToInt(count);
		if(invert)
			val = Mathf.RoundToInt(maxCount-count);

		// The count is rounded first and floored at 0.02 so the circle never empties. For example,
		// 3.4 of 10 gives 0.3; inverted, round(6.6) = 7 gives 0.7.
		float v = Mathf.Max(0.02f,(float)val / maxCount);

		circle.GetComponent<Renderer>().material.SetFloat("_Cutoff", v);

		if(txt!=null)
		{
			txt.setTextAll(strCount);
			txt.redraw();
		}
	}

	/// <summary>
	/// Unlike the base Init, a size change here deletes nothing.
	/// </summary>
	public void Init(int maxCount, int count, string strCount)
	{
		if(maxCount>0)
		{
			this.maxCount = maxCount;
			this.currCount = count;			
		}
		if(ready)
			Redraw(count, strCount, invertedScale);
	}
}
