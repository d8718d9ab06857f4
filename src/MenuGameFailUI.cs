/*
 * Fail popup that shows a title and message, plays a sound one second after Set, and offers extra
 * steps for the in-game cost from BALLANCE. Without enough money it hides itself and opens the
 * no-money menu. However that menu ends, the steps are bought if money now suffices; otherwise
 * this popup reappears.
 */
using UnityEngine;
using System.Collections;

public class MenuGameFailUI : MenuUI
{
	public UnityEngine.UI.Text textTitle;
	public UnityEngine.UI.Text textMessage;

	public MoneyDisplayUI costDisplay;

	private string audioName;
	
	IEnumerator ieGo;

	private System.Action onBuySteps;

	public void Set(string message, string audioName, System.Action onBuySteps)
	{
		string title = RecordLocalization.getStringLoc("TXT_FAIL").getString();

		Set(title, message, audioName, onBuySteps);
	}

	public void Set(string title, string message, string audioName, System.Action onBuySteps)
	{
		this.audioName = audioName;
		
		this.onBuySteps = onBuySteps;
		
		if (textTitle != null)
		{
			textTitle.text = title;
		}

		if (textMessage != null)
		{
			textMessage.text = message;
		}

		if (costDisplay != null)
		{
			costDisplay.Set(new Money() { ingame = BALLANCE.EXTRA_STEPS_COST });
		}
		
		// The sound plays after one second; disabling the popup before then cancels it through
		// OnDisable.
		ieGo = IEGo(1.0f);
		StartCoroutine(ieGo);
	}

	private System.Collections.IEnumerator IEGo(float delay)
	{
		yield return new WaitForSeconds(delay);
		StopIEGo();
		PlayAudio(audioName);
	}

	private void StopIEGo()
	{
		if (ieGo != null)
		{
			StopCoroutine(ieGo);
		}
		
		ieGo = null;
	}

	void OnDisable()
	{
		StopIEGo();
	}

	public void OnBuySteps()
	{
		// This check decides which callback runs once the menu has switched off.
		if (ACCOUNT.GetMoney().ingame >= BALLANCE.EXTRA_STEPS_COST)
		{
			SwitchOff(onBuySteps);
		}
		else
		{
			SwitchOff(OnNoMoney);
		}
	}

	void OnNoMoney()
	{
		Debug.Log("OnNoMoney");

		Money cost = new Money() { ingame = BALLANCE.EXTRA_STEPS_COST };

		MenuNoMoneyUI menuNoMoney = MenuUI.OpenMenu("MENU-NOMONEY").GetComponent<MenuNoMoneyUI>();

		menuNoMoney.Set(cost, OnNoMoneyComplete, OnNoMoneyComplete);
	}

	void OnNoMoneyComplete()
	{
		Debug.Log("OnNoMoneyComplete");

		if (ACCOUNT.GetMoney().ingame >= BALLANCE.EXTRA_STEPS_COST && onBuySteps != null)
		{
			onBuySteps();
		}
		else
		{
			SwitchOn();
		}
	}

	public void OnReplay()
	{
		// Replay and close send a named message as the menu switches off.
		SwitchOff("MENU_MESSAGE_REPLAY");
	}

	public void OnClose()
	{
		SwitchOff("MENU_MESSAGE_MAIN");
	}
}
