/*
 * One store slot: Set shows the product's money amount and localized price from IAB and keeps the
 * completion callback. OnBuy starts the purchase, whose completion is reported to the store menu.
 */
using UnityEngine;

public class MenuIAPUI_Item : MonoBehaviour
{
	public MoneyDisplayUI moneyDisplay;

	public UnityEngine.UI.Text textCost;

	public Sprite outFlySprite;

	public AudioClip onSuccessAudio;
	public AudioClip onFailAudio;

	string product_id;
	System.Action<bool> onComplete;

	public void Set(string product_id, System.Action<bool> onComplete)
	{
		this.product_id = product_id;
		this.onComplete = onComplete;

		string cost = IAB.GetProductPrice(product_id);
		Money money = IAB.GetMoney(product_id);

		if (moneyDisplay != null)
		{
			moneyDisplay.Set(money);
		}

		if (textCost != null)
		{
			textCost.text = RecordLocalization.getStringLoc("for").getString() + " " + cost;
		}
	}

	public void OnBuy()
	{
		Debug.Log("OnBuy: " + product_id);

		IAB.Purchase(product_id, OnBuyComplete);
	}

	/// <summary>
	/// The purchase callback takes no result, so this always passes true to the stored callback.
	/// </summary>
	void OnBuyComplete()
	{
		if (onComplete != null)
		{
			onComplete(true);
		}
	}
}
