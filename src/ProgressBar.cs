/*
 * Draws a row of discrete pips cloned from two template children, one for "on" and one for "off",
 * with an optional "count/max" text, and holds the count state that each subclass redraws in its
 * own way. Start finds the templates, derives their spacing and hides them before the first draw.
 * Init, SetCount, AddCount, DecCount and Reset change currCount and then call the virtual Redraw,
 * but only once ready is set. SetCross marks slots that later redraws leave alone. AddCount(int,
 * float) together with Update spreads an increment over time.
 */
using UnityEngine;
using System;
using System.Text;

public class ProgressBar : ObjBase
{
	public enum Align{
		CENTER,
		LEFT,
		RIGHT
	}
	public Align align = Align.CENTER;

	/// <summary>
	/// When true, filled slots use the off template and empty ones use the on template.
	/// </summary>
	public bool invertedScale = false;
	
	public GameObject counterText; // optional

	/// <summary>
	/// Found by name in defineProtos; these stay inactive except while Redraw clones them.
	/// </summary>
	protected GameObject protoOff;
	protected GameObject protoOn;

	/// <summary>
	/// Both arrays are indexed by slot. A non-null itemsCrossed entry makes Redraw skip that slot,
	/// keeping its existing clone.
	/// </summary>
	protected GameObject[] items;
	protected GameObject[] itemsCrossed;

	/// <summary>
	/// Set at the end of Start; until then Init and SetCount only store values.
	/// </summary>
	protected bool ready = false;
	
	/// <summary>
	/// -1 means no size yet; Redraw draws nothing while this is not positive.
	/// </summary>
	public int maxCount = -1;
	public string iconCrossPic = "icon-cross.png";

	#region duration
	/// <summary>
	/// Amount still to be added by Update; zero means no timed increment is running.
	/// </summary>
	protected float addCountSumm = 0.0f;
	#endregion

	protected Vector3 dv = Vector3.zero;
	/// <summary>
	/// -1 means unset; AddCount treats a negative count as 0.
	/// </summary>
	protected float currCount = -1.0f;

	protected float stopCountTime = -1.0f;
	protected float lastCountTime = -1.0f;
	
	void Start()
	{
		defineProtos();
		if(maxCount>0)
			Redraw(GetCount(), invertedScale);
		ready = true;
	}

	public void Init(int maxCount, float count)
	{
		if(maxCount>0)
		{
			// items is sized to maxCount, so a size change destroys the old clones first; with the
			// same size Redraw replaces them in place.
			if(this.maxCount>0 && this.maxCount!=maxCount)
				Clear();

			this.maxCount = maxCount;
			this.currCount = count;
		}
		if(ready)
			Redraw(count, invertedScale);
	}

	#region Txt counter
	private ObjectText txtCount;

	/// <summary>
	/// Builds "count/max", e.g. count 3 and max 5 give "3/5"; a fractional count such as 2.5 is
	/// printed as is.
	/// </summary>
	protected void SetTxtCounter(float count)
	{
		if(txtCount==null && counterText!=null)
			txtCount = counterText.GetComponent<ObjectText>();

		if(txtCount!=null)
		{
			StringBuilder str = new StringBuilder();
			str.Append(count.ToString());
			str.Append("/");
			str.Append(maxCount.ToString());
			txtCount.setTextAll(str.ToString());
			txtCount.redraw();

			Debug.Log(str.ToString());
		}
	}
	#endregion

	protected virtual void Clear()
	{
		if(items!=null)
		{
			foreach(GameObject obj in items)
				ObjBase.Delete(obj);
		}
		items=null;

		if(itemsCrossed!=null)
		{
			foreach(GameObject obj in itemsCrossed)
				ObjBase.Delete(obj);
		}
		itemsCrossed = null;
	}

	/// <summary>
	/// Hook for the pip spacing; ProgressTimer overrides it.
	/// </summary>
	protected virtual Vector3 getDV()
	{
		return dv;
	}

	private void defineProtos()
	{
		for(int i=0; i<transform.childCount; i++)
		{
			GameObject obj = transform.GetChild(i).gameObject;
			// If several children match a pattern, the last one wins.
			if(obj.name.Contains("-off"))
				protoOff = obj;
			if(obj.name.Contains("-on"))
				protoOn = obj;
		}
		
		if(protoOn!=null && protoOff!=null)
		{
			// Per-axis absolute values make the spacing point the positive way whichever template
			// comes first, e.g. on at (20,0,0) and off at (0,0,0) give (20,0,0).
			dv = protoOn.transform.localPosition - protoOff.transform.localPosition;
			dv = new Vector3(Mathf.Abs(dv.x), Mathf.Abs(dv.y), Mathf.Abs(dv.z));

			protoOn.SetActive(false);
			protoOff.SetActive(false);
		}
	}

	protected void Redraw()
	{
		Redraw(currCount, invertedScale);
	}
	protected virtual void Redraw(float count, bool inverted)
	{
		// Without a size yet the count is only stored, as in Start.
		if(maxCount<=0)
			return;
		SetTxtCounter(count);

		// The templates are activated so their clones start active, then hidden again at the end.
		protoOn.SetActive(true);
		protoOff.SetActive(true);

		dv = getDV();

		if(items==null)
			items = new GameObject[maxCount];

		for(int i=0; i<maxCount; i++)
		{
			if(itemsCrossed!=null && i<itemsCrossed.Length && itemsCrossed[i]!=null)
				continue;
			Vector3 scale = Vector3.one;
			GameObject obj = null;
			// Every uncrossed slot is rebuilt on each redraw: the old clone goes before the new
			// one is made.
			ObjBase.Delete(items[i]);
			if(!inverted)
			{
				// Slot i is filled once count reaches i+1, so a count of 2.5 fills slots 0 and 1
				// only.
				if(i+1<=count)
				{
					obj = (GameObject)Instantiate(protoOn);
					scale = protoOn.transform.localScale;
				}
				else
				{
					obj = (GameObject)Instantiate(protoOff);
					scale = protoOff.transform.localScale;
				}
			}
			else
			{
				if(i+1<=count)
				{
					obj = (GameObject)Instantiate(protoOff);
					scale = protoOff.transform.localScale;
				}
				else
				{
					obj = (GameObject)Instantiate(protoOn);
					scale = protoOn.transform.localScale;
				}
			}
			obj.transform.parent = transform;
			obj.transform.localScale = scale;
			// With dv (20,0,0) and 3 slots: LEFT gives x 0,20,40; RIGHT gives 40,20,0; CENTER
			// gives -20,0,20.
			switch(align)
			{
			case Align.LEFT:
				obj.transform.localPosition = dv*i;
				break;
			case Align.RIGHT:
				obj.transform.localPosition = dv*(maxCount-1) - dv*i;
				break;
			default:
				obj.transform.localPosition = dv*i - dv*(maxCount-1)*0.5f;
				break;
			};

			items[i] = obj;
			RedrawSprite(obj);
		}
		
		protoOn.SetActive(false);
		protoOff.SetActive(false);
	}

	/// <summary>
	/// 
	/// GET & SET
	/// 
	/// </summary>
	public float GetCount()
	{
		return currCount;
	}

	public void SetCount(float count)
	{
		currCount = count;
		if(ready)
			Redraw(GetCount(), invertedScale);
	}
	public virtual void SetCross(int n)
	{
		// Grows itemsCrossed to n+1 entries, copying existing marks. A drawn slot gets a cross
		// sprite parented to its clone, half a unit toward the camera. Otherwise a placeholder
		// object marks the slot so redraws skip it.
		if(itemsCrossed==null || n>=itemsCrossed.Length)
		{
			if(itemsCrossed==null)
			{
				itemsCrossed = new GameObject[n+1];
				for(int i=0; i<itemsCrossed.Length; i++)
					itemsCrossed[i]=null;
			}
			else
			{
				GameObject[] newCross = new GameObject[n+1];
				for(int i=0; i<newCross.Length; i++)
				{
					if(i<itemsCrossed.Length)
						newCross[i] = itemsCrossed[i];
					else
						newCross[i] = null;
				}
				itemsCrossed = newCross;
			}
		}

		if(items!=null && n<items.Length)
		{
			GameObject crossed = ResourceManager.createSprite("interface", iconCrossPic);
			crossed.transform.parent = items[n].transform;
			crossed.transform.localPosition = Vector3.back*0.5f;
			itemsCrossed[n] = crossed;
		}
		else
			itemsCrossed[n] = new GameObject("CROSS-GHOST");
	}


	public virtual void AddCount(GameObject obj)
	{
		// The object argument is unused here; ProgressBarCollector uses it.
		if(currCount<0)
			currCount=0.0f;
		SetCount(currCount + 1);
	}
	public void AddCount()
	{
		AddCount(null);
	}
	public void DecCount()
	{
		float newCount = Mathf.Max(0.0f, GetCount()-1.0f);
		SetCount(newCount);
	}

	/// <summary>
	/// Removes crosses and zeroes the count. The clones stay and are redrawn as empty.
	/// </summary>
	public virtual void Reset()
	{
		currCount=0.0f;
		if(itemsCrossed!=null)
		{
			foreach(GameObject obj in itemsCrossed)
				ObjBase.Delete(obj);
		}
		itemsCrossed = null;

		SetCount(0);
	}

	/// <summary>
	/// 
	/// 
	/// DURACTION
	/// 
	/// </summary>
	///
	public void AddCount(int countSumm, float dtime)
	{
		// Starts adding countSumm over dtime seconds, replacing any running increment.
		lastCountTime = Time.time;
		stopCountTime = lastCountTime + dtime;
		addCountSumm = countSumm;
	}
	void Update()
	{
		// Each frame adds the share of the remainder equal to the share of the remaining time that
		// has passed. For example, 10 over 2 s adds 2.5 at 0.5 s, then 7.5/3 = 2.5 at 1.0 s. Steps
		// stay even, and capping at 1 finishes the sum once time is up. This path skips the ready
		// check.
		if(addCountSumm!=0)
		{
			float ddtime = Time.time - lastCountTime;
			float ddperc = Mathf.Min(1.0f, ddtime / (stopCountTime - lastCountTime)); 
			float dcount = addCountSumm * ddperc;

			currCount+=dcount;
			addCountSumm -= dcount;
			lastCountTime = Time.time;

			Redraw();
		}
	}
}
