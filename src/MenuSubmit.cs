/*
 * Yes/no confirmation dialog: Init fills the localized title and, when a cost is given, its
 * in-game amount, then stores the two callbacks; the yes and no buttons each set their callback as
 * onKillAction and close the menu.
 */
using UnityEngine;
using System;

public class MenuSubmit : Menu {

	protected System.Action actionSubmit;
	protected System.Action actionDecline;

	override protected void init() {
		Menu.attachTapAction(gameObject, "button-yes", onYes);
		Menu.attachTapAction(gameObject, "button-no", onNo);
	}

	/// <summary>
	/// Virtual so a subclass can change what confirming does.
	/// </summary>
	virtual protected void onYes() {
		onKillAction = actionSubmit;
		Close();
	}

	protected void onNo() {
		onKillAction = actionDecline;
		Close();
	}

	public void Init(StringLocalized strTitle, System.Action actionSubmit, System.Action actionDecline) {
		Init(strTitle, null, actionSubmit, actionDecline);
	}

	public void Init(StringLocalized strTitle, Money cost, System.Action actionSubmit, System.Action actionDecline) {
		ObjectText txtTitleText = findWithNameDeep("txt-title").GetComponent<ObjectText>();
		txtTitleText.setText(strTitle);
		txtTitleText.redraw();

		if(cost != null) {
			ObjectText costText = findWithNameDeep("txt-cost").GetComponent<ObjectText>();
			costText.setTextAll(cost.ingame.ToString());
			costText.redraw();
		}

		Init(actionSubmit, actionDecline);
	}

	public void Init(System.Action actionSubmit, System.Action actionDecline) {
		this.actionSubmit = actionSubmit;
		this.actionDecline = actionDecline;
	}
}
