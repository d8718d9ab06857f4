using System;
using UnityEngine;

/// <summary>
/// No lives left: OnBuy buys a full set of lives for BALLANCE.LIFE_COST, or opens the no-money
/// menu; OnVideo, shown only with an onVideo action, runs it; OnClose runs onExit.
/// </summary>
public class MenuNoLifeUI : MenuUI
{
	public MoneyDisplayUI costDisplay;
	public GameObject buttonVideo;

	// Kept here, because MenuUI clears its own actions on every close.
	private Action onBuy, onVideo, onExit;

	public void Set(Action onBuy, Action onVideo, Action onExit)
	{
		this.onBuy = onBuy;
		this.onVideo = onVideo;
		this.onExit = onExit;
		if(buttonVideo != null)
			buttonVideo.SetActive(onVideo != null);
		if(costDisplay != null)
			costDisplay.Set(GetCost());
	}

	private static Money GetCost()
	{
		return new Money() { ingame = BALLANCE.LIFE_COST };
	}

	private static bool Buy()
	{
		Money cost = GetCost();
		if(!Money.IsNoLesser(ACCOUNT.GetMoney(), cost))
			return false;
		ACCOUNT.AddLife(BALLANCE.LIFE_MAX);
		ACCOUNT.DecMoney(cost);
		ACCOUNT.Save();
		return true;
	}

	public void OnBuy()
	{
		if(Buy())
			SwitchOff(onBuy);
		else
			SwitchOff(OnNoMoney);
	}

	public void OnVideo()
	{
		SwitchOff(onVideo);
	}

	public override void OnClose()
	{
		SwitchOff(onExit);
	}

	void OnNoMoney()
	{
		MenuUI menu = MenuUI.OpenMenu("MENU-NOMONEY");
		if(menu != null)
			menu.GetComponent<MenuNoMoneyUI>().Set(GetCost(), OnNoMoneyComplete, OnNoMoneyComplete);
		else
			SwitchOn();
	}

	// After the no-money menu: buys if the money is there now, else shows this menu again.
	void OnNoMoneyComplete()
	{
		if(Buy()) {
			if(onBuy != null)
				onBuy();
		}
		else {
			SwitchOn();
		}
	}
}
