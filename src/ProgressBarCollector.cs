/*
 * Builds a growing vertical stack. Each AddCount(proto) clones the given prefab, appends it to
 * items, sets maxCount to the stack size and places it above the previous one. Redraw does
 * nothing, so SetCount and DecCount only change the number. Reset clears the stack.
 */
using UnityEngine;

public class ProgressBarCollector : ProgressBar {

	public float dY = 30.0f;

	void Start()
	{
		Reset();
		ready = true;
	}

	/// <summary>
	/// Destroys crosses, every clone and every remaining child, then zeroes the count.
	/// </summary>
	public override void Reset()
	{
		if(itemsCrossed!=null)
		{
			foreach(GameObject obj in itemsCrossed)
				ObjBase.Delete(obj);
		}
		itemsCrossed = null;

		if(items!=null)
		{
			foreach(GameObject obj in items)
				ObjBase.Delete(obj);
		}
		items = null;

		if(transform.childCount>0)
		{
			// Gathers the children into an array before deleting any, so deletion works from a
			// fixed list.
			GameObject[] children = new GameObject[transform.childCount];
			for(int i=0; i<transform.childCount; i++)
				children[i] = transform.GetChild(i).gameObject;
			for(int i=0; i<children.Length; i++)
				ObjBase.Delete(children[i]);
		}

		currCount = 0;
	}

	protected override void Redraw(float count, bool inverted)
	{
		return;
	}

	public override void AddCount(GameObject proto)
	{
		int n = Mathf.RoundToInt(GetCount());

		Debug.Log("AddCount name="+name+" n="+n);

		// Nothing is added when the slot at the rounded count is crossed.
		if(itemsCrossed==null || n>=itemsCrossed.Length || itemsCrossed[n]==null)
		{
			currCount++;

			GameObject obj = Instantiate(proto, transform.position, transform.rotation) as GameObject;
			RedrawSprite(obj);
			SetAlpha(obj, 1.0f);

			if(items==null)
				items = new GameObject[1];
			else
			{
				GameObject[] newItems = new GameObject[items.Length+1];
				for(int i=0; i<items.Length; i++)
					newItems[i]=items[i];
				items = newItems;
			}
			items[items.Length-1] = obj;
			maxCount = items.Length;

			obj.transform.parent = transform;
			// Each item sits dY higher and 0.1 nearer the camera, e.g. dY 30 puts the third at
			// (0,60,-0.2).
			obj.transform.localPosition = Vector3.up*(maxCount-1)*dY + 0.1f*(maxCount-1)*Vector3.back;
		}

		Debug.Log("AddCount ProgressBarCollector: "+name+" maxCount="+maxCount);
	}

}
