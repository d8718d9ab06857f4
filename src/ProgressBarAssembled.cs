/*
 * Uses the existing children, in index order, as slots and brightens or dims them through alpha
 * instead of cloning templates. Awake sets maxCount from the child count before any Init.
 */
using UnityEngine;

public class ProgressBarAssembled : ProgressBar
{
	public float alphaOn = 1.0f;
	public float alphaOff = 0.3f;

	void Awake()
	{
		items = new GameObject[transform.childCount];
		for(int i=0; i<items.Length; i++)
			items[i] = transform.GetChild(i).gameObject;
		items = PUBLIC.SortByIndex(items);
		
		maxCount = items.Length;
	}

	/// <summary>
	/// Kept empty so that Init with a different size never deletes the scene children held in
	/// items.
	/// </summary>
	protected override void Clear()
	{
		return;
	}

	void Start()
	{
		Redraw();
		ready = true;
	}

	protected override void Redraw(float count, bool inverted)
	{
		for(int i=0; i<items.Length; i++)
		{
			// A crossed slot keeps whatever alpha it last had.
			if(itemsCrossed!=null && i<itemsCrossed.Length && itemsCrossed[i])
				continue;
			if(!inverted)
			{
				if(i+1<=count)
				{
					SetAlpha(items[i], alphaOn);
				}
				else
				{
					SetAlpha(items[i], alphaOff);
				}
			}
			else
			{
				if(i+1<=count)
				{
					SetAlpha(items[i], alphaOff);
				}
				else
				{
					SetAlpha(items[i], alphaOn);
				}
			}
		}
	}
}
