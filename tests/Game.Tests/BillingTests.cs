/*
 * Buys coin packs two ways, through a shop item's OnBuy and by tapping a pack button in the bank
 * menu. Each theory runs once with Store.PayForTests set to fail and once set to pay, and checks
 * that the account gains the pack's coins only in the paid case. The constructor and Dispose set
 * payment back to false around every test.
 */
using System;
using Billing;
using UnityEngine;
using Xunit;

// Buying coin packs through the bank's own calls (issue 9, job 15).
public class BillingTests : GameTest, IDisposable
{
	public BillingTests()
	{
		Store.PayForTests(false);
		ObjBase.initROOT();
	}

	/// <summary>
	/// IDisposable is listed again on this class, so the interface maps to this method rather than
	/// the base one, and payment is reset before base.Dispose runs.
	/// </summary>
	public new void Dispose()
	{
		Store.PayForTests(false);
		base.Dispose();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void IapItemCreditsThePackOnlyWhenPaid(bool pay)
	{
		const string id = "ru.daldaza.rooms2.3";
		Store.PayForTests(pay);
		bool completed = false;
		MenuIAPUI_Item item = new GameObject("item").AddComponent<MenuIAPUI_Item>();
		item.Set(id, delegate(bool success) { completed = success; });

		item.OnBuy();

		// The pack must be worth more than zero coins; otherwise the next check would pass whether
		// or not the purchase was paid.
		Assert.True(IAB.GetMoney(id).ingame > 0);
		Assert.Equal(pay ? IAB.GetMoney(id).ingame : 0, ACCOUNT.GetMoney().ingame);
		Assert.Equal(pay, completed);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BankCreditsThePackOnceWhenPaid(bool pay)
	{
		Store.PayForTests(pay);
		GameObject menu = new GameObject("MENU-BANK");
		menu.transform.SetParent(ObjBase.ROOT.transform);
		new GameObject("CONTENT").transform.SetParent(menu.transform);
		new GameObject("bg").transform.SetParent(menu.transform);
		GameObject pack = new GameObject("pack5");
		pack.transform.SetParent(menu.transform);
		TouchObject button = pack.AddComponent<TouchObject>();
		MenuBank bank = menu.AddComponent<MenuBank>();
		bank.itemIAP5 = pack;
		Frames(1);

		button.onTapActionExtern();
		Frames(40);

		// The later check menu != null goes through the engine's overloaded operator, which counts
		// a destroyed GameObject as null.
		Assert.Equal(pay ? IAB.GetMoney("ru.daldaza.rooms2.5").ingame : 0, ACCOUNT.GetMoney().ingame);
		// A failed purchase leaves the bank open; a paid one closes it.
		Assert.Equal(!pay, menu != null);
	}
}
