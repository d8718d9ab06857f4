/*
 * Shows the remaining amount for one goal type as an icon and a counter. Init picks an icon
 * prototype, puts a clone in place of the "pic" child, fills the UI image, stores the goal count
 * and shows it. Set(score) turns a score into a remainder; Set(int) updates the texts and pulses
 * the picture, and at zero hides the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressMatch3_Item : ObjBase {

	public Image picUI = null;
	public Text txtUI = null;

	private Match3Item.Type type;
	private GameObject pic;
	private ObjectText txt;
	private ObjectScale picScale;

	/// <summary>
	/// -1 lets the first non-negative Set pass the change check.
	/// </summary>
	private int count = -1;
	private int countMax = -1;
	
	public void Init(GameObject[] protos, Match3Score goal, Match3Item.Type type)
	{
		GameObject proto = null;
		if (pic == null)
			pic = findWithNameDeep ("pic");
		
		// CRAFT skips the skin lookup and searches the prototypes for a matching type.
		if(type!=Match3Item.Type.CRAFT)
			proto = Match3Item.GetSkinIcon(type);
		if(proto==null)
		{
			foreach(GameObject p in protos)
			{
				if(p!=null)
				{
					ObjectMatch3Item item = p.GetComponent<ObjectMatch3Item>();
					if(item!=null && item.type==type)
					{
						proto = p;
						break;
					}
				}
			}
		}
		if(proto!=null && pic!=null)
		{
			SetPic(proto);
		}

		if(picUI!=null)
		{
			SetPicUI(proto, type);
		}

		this.type = type;

		countMax = goal.GetScore(type);
		Set(countMax);
	}

	private void SetPic(GameObject proto)
	{
		// The clone takes the old pic's local position and scale.
		Vector3 pos = pic.transform.localPosition;
		Vector3 scale = pic.transform.localScale;
		Delete (pic);

		pic = (GameObject)GameObject.Instantiate(proto);
		pic.transform.parent = transform;
		pic.transform.localPosition = pos;
		pic.transform.localScale = scale;
		
		ClearObject (pic);
	}

	private void SetPicUI(GameObject proto, Match3Item.Type type)
	{
		Debug.Log ("SetPicUI: " + (proto!=null ? proto.name : "none") + " type=" + type);

		// Fallback chain: the prototype's own icon, then the icon for the type, then the sprite of
		// an "anime" child, then the first non-null sprite in the prototype. The result may be
		// null.
		ObjectMatch3Item iproto = proto != null ? proto.GetComponent<ObjectMatch3Item> () : null;
		if (iproto == null)
			iproto = proto != null ? proto.GetComponentInChildren<ObjectMatch3Item> () : null;


		Sprite sp = iproto != null ? iproto.icon : null;

		if(sp == null)
		{
			sp = SpriteManager.GetItemIcon(type);
		}

		if(sp == null && proto != null)
		{
			GameObject anime = findWithNameDeep(proto, "anime");
			if (anime != null) {
				SpriteRenderer sr = anime.GetComponent<SpriteRenderer>();
				if(sr != null)
				{
					sp = sr.sprite;
				}
			}
			if(sp == null)
			{
				SpriteRenderer[] srs = proto.GetComponentsInChildren<SpriteRenderer>();
				foreach(SpriteRenderer sr in srs)
				{
					if(sr.sprite!=null)
					{
						sp = sr.sprite;
						break;
					}
				}
			}
		}
		picUI.sprite = sp;
	}

	public void Set(Match3Score score)
	{
		// Null is ignored. E.g. a goal of 10 with 4 scored shows 6, and with 12 scored shows 0.
		if(score!=null)
		{
			// XXX (a blank) counts all items scored rather than one type. The remainder is floored at 0.
			int n = type != Match3Item.Type.XXX ? score.GetScore (type) : score.GetItemsCount ();
			Set (Mathf.Max (0, countMax - n));
		}
	}
	public void Set(int val)
	{
		// An unchanged value does nothing, not even the pulse.
		if (val != count) {
			count = val;

			if (txtUI != null) {
				txtUI.text = count.ToString();
			}

			// At zero the "Hide" trigger fires and a 1 s alpha fade to 0 also runs.
			if(count==0)
			{
				Animator anim = GetComponent<Animator>();
				anim.SetTrigger("Hide");
			}
			if(txt==null)
			{
				GameObject txtObj = findWithNameDeep("txt");
				if(txtObj!=null)
					txt = txtObj.GetComponent<ObjectText>();
			}
			if(txt!=null)
			{
				txt.setTextAll(count.ToString());
				txt.redraw();
			}
			if(count==0)
				iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 1.0f, "easetype","linear"));
			getPicScale().Play ();
		}
	}

	private GameObject GetPic()
	{
		if (pic != null)
			return pic;
		// Used when there is no world picture.
		return picUI.gameObject;
	}

	private ObjectScale getPicScale()
	{
		// Cached; reuses an existing scale component or adds a one-shot 1.5x over 0.5 s.
		if(picScale==null)
			picScale = GetPic().GetComponent<ObjectScale>();
		if(picScale==null)
		{
			picScale = GetPic().AddComponent<ObjectScale>();
			picScale.scaleTo = 1.5f;
			picScale.scaleTime = 0.5f;
			picScale.loop = false;
		}
		return picScale;
	}

	/// <summary>
	/// Hides object.GetType for this class and returns the goal type.
	/// </summary>
	public Match3Item.Type GetType()
	{
		return type;
	}
}
