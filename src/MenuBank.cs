/*
 * Bank menu offering three in-app products. init fills each offer with its in-game amount and
 * store price and attaches a tap handler. A tap stores the product id and starts the purchase only
 * after the darkness overlay rises. Store results reach CatchMessage_This: success or restore
 * credits the Money for the stored id and closes the menu, while failure only lowers the darkness.
 */
using UnityEngine;
using System;

public class MenuBank : Menu {

    public GameObject itemIAP1;
    public GameObject itemIAP3;
    public GameObject itemIAP5;

    /// <summary>
    /// Shared between onBuy and the completion handler; it has to hold the chosen id until the
    /// store message arrives.
    /// </summary>
    private string purchase_id = null;

    private string ID1 = "ru.daldaza.rooms2.1";
    private string ID3 = "ru.daldaza.rooms2.3";
    private string ID5 = "ru.daldaza.rooms2.5";

    protected override void init() {
        initItem(itemIAP1, ID1, onBuy1);
        initItem(itemIAP3, ID3, onBuy3);
        initItem(itemIAP5, ID5, onBuy5);

    }

    string GetProductPrice(string iap_id) {
        return IAB.GetProductPrice(iap_id);
    }

    Money GetMoney(string iap_id) {
        return IAB.GetMoney(iap_id);
    }
    void initItem(GameObject item, string iap_id, Action onBuy) {

        Money m = GetMoney(iap_id);
        string price = GetProductPrice(iap_id);

        MenuClass.SetText(item, "txt-count", m.ingame.ToString());
        MenuClass.SetText(item, "txt-cost", price);

        Menu.attachTapAction(item, onBuy);
    }

    void onBuy1() {
        onBuy(ID1);
    }

    void onBuy3() {
        onBuy(ID3);
    }

    void onBuy5() {
        onBuy(ID5);
    }

    void onBuy(string iap_id) {

        purchase_id = iap_id;
        // The purchase starts from the darkness callback, not right away.
        PUBLIC.riseDarkness(startPurchase);
    }

    void startPurchase() {
        IAB.Purchase(purchase_id, null);
    }

    void onPurchaseFailed() {
        PUBLIC.downDarkness(null);
    }

    void onPurchaseComplete() {
        // Money is looked up again from the stored id, so the credited amount matches the shown
        // offer.
        ACCOUNT.AddMoney(GetMoney(purchase_id));

        PUBLIC.downDarkness(Close);
    }

    protected override void CatchMessage_This(string message) {

        if (message == "IAP_PURCHASE_COMPLETE")
            onPurchaseComplete();

        // A restore is treated like a purchase and credits the Money for purchase_id.
        if (message == "IAP_RESTORE_COMPLETE")
            onPurchaseComplete();

        if (message == "IAP_PURCHASE_FAILED")
            onPurchaseFailed();

        if (message == "IAP_RESTORE_FAILED")
            onPurchaseFailed();
    }

}
