/*
 * Places marker children along x by value, spreading each from the first child's starting x to its
 * mirror, and enlarges the one furthest right.
 */
using UnityEngine;

public class ProgressFishki : ObjBase {

	private GameObject[] fishki;
	private Vector3 startPos;
	public float maxValue = 100;
	public float scaleFirst = 1.0f;
	public float scaleOthers = 0.5f;

	void Awake()
	{
		if(fishki==null)
			Init();
	}

	private void Init()
	{
		fishki = PUBLIC.SortByIndex(GetChilds());
		startPos = fishki[0].transform.localPosition;
	}

	private float getX(float val)
	{
		// E.g. start x -50 and maxValue 100: value 25 gives -25 and value 100 gives 50.
		float v = Mathf.Max(0.0f,Mathf.Min(1.0f, val / maxValue));

		float x = startPos.x 
			+ Mathf.Abs(startPos.x) * 2.0f * v;

		return x;
	}

	public void SetValues(float[] values)
	{
		if(fishki==null)
			Init();

		for(int i=0; i<values.Length; i++)
		{
			// Extra values are ignored; children without a value keep their place but still
			// compete for the lead.
			if(i<fishki.Length)
			{
				Vector3 pos = fishki[i].transform.localPosition;
				pos.x = getX(values[i]);
				fishki[i].transform.localPosition = pos;
			}
		}

		int maxFish = 0;
		for(int i=1; i<fishki.Length; i++)
		{
			// Strict comparison, so on a tie the lower index leads.
			if(fishki[i].transform.localPosition.x > fishki[maxFish].transform.localPosition.x)
			{
				maxFish = i;
			}
		}

		for(int i=0; i<fishki.Length; i++)
		{
			if(i!=maxFish)
				fishki[i].transform.localScale = Vector3.one * scaleOthers;
			else
				fishki[i].transform.localScale = Vector3.one * scaleFirst;
		}
	}
}
