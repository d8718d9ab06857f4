/*
 * Shows a number of tagged scene objects in proportion to the count minus the crosses. The objects
 * are gathered on the first redraw, either in index order or shuffled.
 */
using UnityEngine;
using System;

public class ProgressBarTags : ProgressBar{

	public string itemsTag = "ITEM";
	public bool random = false;

	int countCross = 0;

	private GameObject[] getItems()
	{
		GameObject[] res = GameObject.FindGameObjectsWithTag(itemsTag);
		if(!random)
			res = PUBLIC.SortByIndex(res);
		else
		{
			
			for(int i=0; i<res.Length; i++)
			{
				// Swaps each position with a random one, so the order is reshuffled on each
				// gathering.
				int j = UnityEngine.Random.Range(0, res.Length);
				GameObject t = res[i];
				res[i]=res[j];
				res[j]=t;
			}
		}
		return res;
	}

	protected override  void Redraw (float count, bool inverted)
	{
		if(items == null)
			items = getItems();

		// E.g. 8 objects, maxCount 4, count 3 and one cross give floor(8*2/4) = 4 visible.
		int n = Mathf.FloorToInt(items.Length * (count-countCross) / maxCount);
		n = Mathf.Max(0, Mathf.Min(n, items.Length));
		for(int i=0; i<items.Length; i++)
		{
			if(i<n)
				items[i].SetActive(true);
			else
				items[i].SetActive(false);
		}
	}

	/// <summary>
	/// Ignores n and only counts crosses.
	/// </summary>
	public override void SetCross (int n)
	{
		countCross++;
	}
}
