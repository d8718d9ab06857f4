/*
 * Shows one weapon's icon and remaining count in a weapon bar, and turns touches on it into tap
 * and release callbacks. Init stores the owning ControlWeapon, the weapon record and two
 * callbacks. init() then finds the bg, pic and txt children and swaps pic for the weapon type's
 * Match3 skin. Each frame Update_This polls ACCOUNT for the count and redraws when it differs from
 * lastCount. The touched and tapped flags together decide when onTap fires and when a later global
 * touch is reported as a placement.
 */
using UnityEngine;

public class ControlWeapon_Item : TouchObject {
	private ControlWeapon controlWeapon;
	private RecordWeapon weapon;
	private int lastCount;
	private System.Action<Match3Item.Type> onTap;
	private System.Action<Vector2,Match3Item.Type> onRelease;
	
	public event System.Action<Match3Item.Type> OnItemTap;
	public event System.Action<Match3Item.Type> OnItemPlaced;
	
	private ObjectText txt;
	private GameObject pic;
	private GameObject bg;
	
	/// <summary>
	/// An item that Init never gave a weapon hides itself here; otherwise the child lookup and
	/// first draw happen on start.
	/// </summary>
	private void Start() {
		if (weapon == null) {
			gameObject.SetActive(false);
		} else
		{
			init();
			RedrawCount();
		}
	}
	
	public void Init(ControlWeapon controlWeapon, RecordWeapon weapon, System.Action<Match3Item.Type> onTap, System.Action<Vector2, Match3Item.Type> onRelease) {
		this.controlWeapon = controlWeapon;
		this.weapon = weapon;
		this.onTap = onTap;
		this.onRelease = onRelease;
		if (weapon != null) {
			init();
		} else {
			gameObject.SetActive(false);
		}
	}
	
	public void SetCount(int count) {
		if (weapon != null) {
			weapon.count = count;
			RedrawCount();
		}
	}
	public void AddCount(int dcount) {
		if (weapon != null) {
			// The result is clamped at zero, so AddCount(-5) on a count of 3 stores 0 rather than
			// -2; SetCount itself stores negative values as given.
			int count = Mathf.Max(0, weapon.count + dcount);
			SetCount(count);
		}
	}
	public int GetCount() {
		if (weapon != null) {
			return weapon.count;
		} else
		{
			// -1 means there is no weapon record, which keeps it distinct from a real count of 0.
			return -1;
		}
	}
	
	private void init() {
		if (bg == null) {
			bg = findWithNameDeep("bg");
		}
		if (pic == null) {
			pic = findWithNameDeep("pic");
			GameObject skin = Match3Item.GetSkinProto(weapon.type);
			if (skin != null) {
				skin = Instantiate(skin, pic.transform.position, pic.transform.rotation) as GameObject;
				// The prefab's local scale is saved before reparenting and restored after it. The
				// clone takes pic's name and place, and the placeholder is deleted. Its collider
				// is then disabled so touches reach this item's own collider.
				Vector3 scale = skin.transform.localScale;
				skin.transform.parent = pic.transform.parent;
				skin.name = pic.name;
				skin.transform.localScale = scale;
				ObjBase.Delete(pic);
				pic = skin;
				pic.GetComponent<Collider>().enabled = false;
			}
		}
		if (txt == null) {
			txt = findWithNameDeep("txt").GetComponent<ObjectText>();
		}
	}
	
	private void RedrawCount() {
		if (weapon != null) {
			gameObject.SetActive(true);
			// Any count of 0 or less shows a blank label. A negative count also hides the icon,
			// text, background and collider, while 0 keeps the item visible at full alpha.
			string countText = (weapon.count > 0) ? weapon.count.ToString() : " ";
			if (txt == null) init();
			txt.setTextAll(countText);
			txt.redraw();
			if (weapon.count < 0) {
				SetActiveContent(false);
			} else {
				SetActiveContent(true);
				Enable(true);
			}
		} else
		{
			gameObject.SetActive(false);
		}
		lastCount = weapon.count;
	}
	private void SetActiveContent(bool active) {
		pic.SetActive(active);
		txt.gameObject.SetActive(active);
		if (bg != null) {
			bg.SetActive(active);
		}
		GetComponent<Collider>().enabled = active;
	}

	
	private bool tapped;
	private bool touched;
	/// <summary>
	/// onTap fires on the first touch-down of a gesture, and only while neither flag is set.
	/// touched stays true until Update_This sees the global touch end.
	/// </summary>
	protected override void onTouchAction ()
	{
		if (!touched && !tapped && onTap != null) {
			onTap.Invoke(weapon.type);
		}
		touched = true;
	}
	protected override void onTapAction ()
	{
		Debug.Log(name+" is tapped");
		// The first tap only arms tapped, so that the next global touch counts as a drop; a
		// further tap while armed sends onTap again.
		if (tapped && (onTap != null)) {
			onTap(weapon.type);
		}
		tapped = true;
		if (OnItemTap != null) {
			OnItemTap(weapon.type);
		}
	}
	protected override void onGlobalTouchAction ()
	{
		// A global touch that happens while armed, and not on this item, is reported as a
		// placement at that point, and then the item disarms.
		if (tapped && !touched) {
			Vector2 touch = getTouchPoint();
			if (onRelease != null) onRelease(touch, weapon.type);
			if (OnItemPlaced != null) OnItemPlaced(weapon.type);
			tapped = false;
		}
	}

	
	public void Enable() {
		Enable(true);
	}
	public void Disable() {
		Enable(false);
	}
	private void Enable(bool enable) {
		if (weapon != null) {
			if (enable) {
				SetAlpha(1.0f);
			} else
			{
				// Disabled items stay visible but are drawn at 30% opacity.
				SetAlpha(0.3f);
			}
		}
	}
	
	public Match3Item.Type GetMatch3Type() {
		if (weapon != null) {
			return weapon.type;
		} else
		{
			return Match3Item.Type.NONE;
		}
	}
	public void SetState(ObjectMatch3Item.State state) {
		ObjectMatch3Item item = pic.GetComponent<ObjectMatch3Item>();
		item.SetState(state, true);
	}
	
	protected override void Update_This() {
		// When a touch that began on this item is released, a tap is simulated unless one was
		// already registered.
		if (touched && !isGlobalTouch()) {
			touched = false;
			if (!tapped) {
				onTapAction();
			}
		}
		if (weapon != null) {
			int newCount = ACCOUNT.GetWeapon(weapon.type);
			if (newCount != lastCount) {
				weapon.count = newCount;
				// A negative lastCount means the item was hidden, so the owner re-sorts its items
				// when the weapon becomes available.
				if (lastCount < 0 && controlWeapon != null) {
					controlWeapon.Resort();
				}
				RedrawCount();
				lastCount = newCount;
			}
		}
	}
	
}
