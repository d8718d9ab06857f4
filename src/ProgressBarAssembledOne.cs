/*
 * Lights only the slot whose position equals the count, giving it a looping pulse, and dims the
 * others and stops their pulses. For example, a count of 3 lights slot 2.
 */
using UnityEngine;

public class ProgressBarAssembledOne : ProgressBar
{
	public float alphaOn = 1.0f;
	public float alphaOff = 0.3f;

	public bool pulse = false;

	void Start()
	{
		items = new GameObject[transform.childCount];
		for(int i=0; i<items.Length; i++)
			items[i] = transform.GetChild(i).gameObject;
		items = PUBLIC.SortByIndex(items);
		
		maxCount = items.Length;		
		Redraw();

		ready = true;
	}

	protected override void Redraw(float count, bool inverted)
	{
		for(int i=0; i<items.Length; i++)
		{
			ObjectScale s = items[i].GetComponent<ObjectScale>();
			// Exact float equality, so a fractional count lights no slot.
			if(i+1==count)
			{
				SetAlpha(items[i], alphaOn);
				if(s==null)
				{
					// The first highlight adds a looping scale that starts by itself; later
					// highlights replay it.
					s = items[i].AddComponent<ObjectScale>();
					s.scaleTime = 1.0f;
					s.scaleTo = 0.9f;
					s.loop = true;
					s.startOnAwake = true;
				}
				else
				{
					s.Play();
				}
			}
			else
			{
				SetAlpha(items[i], alphaOff);
				if(s!=null)
				{
					s.Stop();
				}
			}
		}
	}
}
