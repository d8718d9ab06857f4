using System;
using UnityEngine;

/// <summary>
/// Not enough money for cost. OnBank closes it and opens the bank; onOk runs once the bank
/// closes (or at once if there is no bank). OnClose runs onCancel.
/// </summary>
public class MenuNoMoneyUI : MenuUI
{
	public MoneyDisplayUI costDisplay;

	private Action onOk, onCancel;

	public void Set(Money cost, Action onOk, Action onCancel)
	{
		this.onOk = onOk;
		this.onCancel = onCancel;
		if(costDisplay != null)
			costDisplay.Set(cost);
	}

	public void OnBank()
	{
		SwitchOff(OpenBank);
	}

	public override void OnClose()
	{
		SwitchOff(onCancel);
	}

	void OpenBank()
	{
		MenuUI bank = MenuUI.OpenMenu("MENU-BANK");
		if(bank != null) {
			// Every way the bank closes leads to onOk.
			bank.Set(onOk, onOk);
			bank.SetOnKillAction(onOk);
		}
		else if(onOk != null) {
			onOk();
		}
	}
}
