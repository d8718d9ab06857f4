/*
 * Weapon info panel with an optional purchase: Set fills the icon, name, description and cost and
 * activates only the scheme entries matching the type; the spoken description plays once the panel
 * finishes switching on. OnBuy spends the cost, adds one weapon and saves when funds suffice,
 * otherwise it closes and opens the no-money menu, handing it OnBuy and SwitchOn as its callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuWeaponAboutUI : MenuUI {
	[System.Serializable]
	public class Scheme {
		public Match3Item.Type type;
		public GameObject scheme;
	}

	public Image icon;
	public Text textName;
	public Text textAbout;
	public MoneyDisplayUI costDisplay;
	public GameObject buttonBuy;

	public List<Scheme> schemes;

	Match3Item.Type type;
	System.Action onClose;

	public void Set(Match3Item.Type type, System.Action onClose = null, bool showBuyButton = true) {
		this.onClose = onClose;
		this.type = type;
		icon.sprite = SpriteManager.GetItemIcon(type);
		textName.text = RecordLocalization.getStringLoc(type.ToString()).getString();
		textAbout.text = RecordLocalization.getStringLoc(type.ToString() + "-about").getString();
		Money cost = BALLANCE.GetWeaponCost(type);
		// The buy button needs both a known cost and showBuyButton.
		buttonBuy.SetActive(cost != null && showBuyButton);
		if(cost != null)
			costDisplay.Set(cost);

		if(schemes != null) {
			foreach(Scheme s in schemes) {
				s.scheme.SetActive(s.type == type);	
			}
		}
	}

	protected override void OnSwitchOnComplete() {
		string fullSkinName = ObjectMatch3Item.GetSkin(type) + "-about";
		PlayAudio(fullSkinName);
	}

	public void OnClose() {
		SwitchOff(onClose);
	}

	public void OnBuy() {
		Money cost = BALLANCE.GetWeaponCost(type);
		Money ingameMoney = ACCOUNT.GetMoney();
		// Affordability requires every currency of the account to be at least the cost.
		if(Money.IsNoLesser(ingameMoney, cost)) {
			ACCOUNT.DecMoney(cost);
			ACCOUNT.AddWeapon(type, 1);
			ACCOUNT.Save();
			FLURRY.sendEvent("BuyWeapon", type.ToString());
			SwitchOff();
		} else {
			SwitchOff(OnNotEnough);
		}
	}

	void OnNotEnough() {
		
		Money cost = BALLANCE.GetWeaponCost(type);
		MenuNoMoneyUI noMoney = MenuUI.GetMenu("MENU-NOMONEY").GetComponent<MenuNoMoneyUI>();
		noMoney.Set(cost, OnBuy, SwitchOn);
		noMoney.SwitchOn();
	}
}
