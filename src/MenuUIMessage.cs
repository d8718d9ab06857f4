/*
 * Generic message dialog: Set fills the title, the message and an optional money display and
 * stores the ok and cancel callbacks, which OnOk and OnCancel pass to SwitchOff.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuUIMessage : MenuUI {
	public Text textTitle;
	public Text textMessage;
	public MoneyDisplayUI moneyDisplay;
	public GameObject buttonOk;
	public GameObject buttonCancel;

	Action onOk, onCancel;

	public void Set(string strTitle, string strMessage, Action onOk, Action onCancel) {
		Set(strTitle, strMessage, null, onOk, onCancel);
	}

	public void Set(string strTitle, string strMessage, Money money, Action onOk, Action onCancel) {
		if(textTitle != null)
			textTitle.text = strTitle;
		if(textMessage != null)
			textMessage.text = strMessage;
		if(moneyDisplay != null) {
			moneyDisplay.gameObject.SetActive(money != null);
			if(money != null)
				moneyDisplay.Set(money);
		}

		// Each button is shown only when its callback is non-null, so passing null for onCancel
		// gives an ok-only dialog.
		if(buttonOk != null) buttonOk.SetActive(onOk != null);
		if(buttonCancel != null) buttonCancel.SetActive(onCancel != null);

		this.onOk = onOk;
		this.onCancel = onCancel;
	}

	public void OnOk() {
		SwitchOff(onOk);
	}

	public void OnCancel() {
		SwitchOff(onCancel);
	}
}
