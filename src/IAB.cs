using System;
using System.Collections.Generic;
using UnityEngine;
using Billing;

/// <summary>
/// The game's in-app billing: three packs of coins sold through the store. A purchase ends in the
/// message IAP_PURCHASE_COMPLETE or IAP_PURCHASE_FAILED, sent down from ROOT.
/// </summary>
public static class IAB
{
	// Coins (ingame money) per pack.
	static Dictionary<string, int> packs = new Dictionary<string, int>() {
		{ "ru.daldaza.rooms2.1", 100 },
		{ "ru.daldaza.rooms2.3", 300 },
		{ "ru.daldaza.rooms2.5", 500 }
	};

	public static void Init()
	{
		Store.Init(new List<string>(packs.Keys).ToArray());
	}

	public static string GetProductPrice(string id)
	{
		return Store.GetPrice(id);
	}

	public static Money GetMoney(string id)
	{
		int coins = 0;
		if (id != null)
			packs.TryGetValue(id, out coins);
		return new Money() { ingame = coins };
	}

	/// <summary>
	/// onComplete runs only on success. A caller that gives it (MenuIAPUI_Item) gets the coins
	/// credited here; one that gives null (MenuBank) credits them itself on the message.
	/// </summary>
	public static void Purchase(string id, Action onComplete)
	{
		Store.Purchase(id, delegate(bool paid) {
			Debug.Log("IAB.Purchase: " + id + " paid=" + paid);
			if (!paid) {
				ObjBase.SendMessageDown("IAP_PURCHASE_FAILED");
				return;
			}
			if (onComplete != null)
				ACCOUNT.AddMoney(GetMoney(id));
			ObjBase.SendMessageDown("IAP_PURCHASE_COMPLETE");
			if (onComplete != null)
				onComplete();
		});
	}
}
