/*
 * Binds children, in index order, to the goal's types. Each child gets a ProgressMatch3_Item,
 * added if missing. Surplus children are hidden and surplus types ignored. Init must come before
 * Set or GetProgressItem, which use the list it builds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressMatch3 : ObjBase
{
	private List<ProgressMatch3_Item> items;
	
	public void Init(GameObject[] protos, Match3Score goal)
	{
		Dictionary<Match3Item.Type, int> itemsCount = goal.GetScore ();
		GameObject[] progressItems = PUBLIC.SortByIndex (GetChilds());

		items = new List<ProgressMatch3_Item> ();
		int i = 0;

		// Types are taken in the dictionary's enumeration order.
		foreach(Match3Item.Type type in itemsCount.Keys) {
			if (i < progressItems.Length) {
				ProgressMatch3_Item item = progressItems[i].GetComponent<ProgressMatch3_Item>();
				if(item == null)
					item = progressItems[i].AddComponent<ProgressMatch3_Item>();
				item.Init(protos, goal, type);
				items.Add(item);

				i++;
			}
		}
		if (i < progressItems.Length) {
			for (int j = i; j < progressItems.Length; j++) {
				progressItems [j].SetActive(false);
			}
		}
	}

	public void Set(Match3Score score)
	{
		foreach (ProgressMatch3_Item item in items) {
			item.Set(score); 
		}
	}

	public GameObject GetProgressItem(Match3Item.Type type)
	{
		foreach (ProgressMatch3_Item item in items) {
			if(item!=null)
				if(item.GetType() == type)
					return item.gameObject;
		}
		return null;
	}
}
