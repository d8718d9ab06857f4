/*
 * Shows the description of a match-3 weapon type: Init stores the type and Redraw sets the
 * localized title and wrapped description, swaps the placeholder picture for an instance of the
 * type's skin prototype and adds its scheme, while a coroutine plays the spoken description one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class MenuWeaponAbout : Menu {
	public int txtWitdth = 30;
	public GameObject schemePlace;
	public GameObject buttonChest;

	Match3Item.Type weaponType;

	override protected void init() {
	}

	public void Init(Match3Item.Type weaponType) {
		this.weaponType = weaponType;
		Redraw();
	}

	/// <summary>
	/// Waits dt seconds, then loads and plays the clip named after the item's skin plus "-about".
	/// </summary>
	IEnumerator OutTextAudio(float dt) {
		yield return new WaitForSeconds(dt);
		string fullSkinName = ObjectMatch3Item.GetSkin(weaponType);
		AudioClip clip = Resources.Load("sounds/" + fullSkinName + "-about") as AudioClip;
		playAudio(clip);
	}

	void Redraw() {
		StartCoroutine(OutTextAudio(1));

		StringLocalized title = RecordLocalization.getStringLoc(weaponType.ToString());
		StringLocalized info = RecordLocalization.getStringLoc(weaponType.ToString() + "-about");
		PUBLIC.FormatString(info, txtWitdth);

		//---this is a title change
		ObjectText title_change = findWithNameDeep("txt-title").GetComponent<ObjectText>();
		title_change.setText(title);
		title_change.redraw();

		ObjectText info_change = findWithNameDeep("txt-about").GetComponent<ObjectText>();
		info_change.setText(info);
		info_change.redraw();

		//---this is a picture change
		GameObject pic = findWithNameDeep("pic");
		string fullSkinName = ObjectMatch3Item.GetSkin(weaponType);
		GameObject demoItem = Match3Item.GetSkinProto(weaponType);
		if(demoItem != null) {

			// The instance takes the placeholder's world position, rotation, parent, name and
			// local scale before the placeholder is deleted; its collider is disabled so it does
			// not react to taps.
			demoItem = Instantiate(demoItem, pic.transform.position, pic.transform.rotation) as GameObject;
			Vector3 ls = pic.transform.localScale;
			demoItem.transform.parent = pic.transform.parent;
			demoItem.name = pic.name;
			demoItem.transform.localScale = ls;
			ls.z = 0.1f;
			ObjBase.Delete(pic);
			pic = demoItem;
			pic.GetComponent<Collider>().enabled = false; //---do not touch me

			GameObject schemeProto = Resources.Load("match3-about/" + fullSkinName + "-scheme") as GameObject;
			if(schemeProto != null) {
				GameObject scheme = Instantiate(schemeProto) as GameObject;
				scheme.transform.SetParent(schemePlace.transform);
				scheme.transform.localPosition = Vector3.zero;
				scheme.transform.localScale = Vector3.one;
			}
		}
	}

}
