/*
 * One chest slot. On Start it shows the icon, cost and title, and CheckState then shows Open or
 * Buy from the seconds left until the account's chest open time, restarting the timer with itself
 * as callback. Opening draws a random chest from BALLANCE and shows a ChestContentUI. When that
 * finishes, ApplyChest adds the chest to the account, restarts the cooldown and saves. Buying
 * before the time is up deducts the cost if affordable, or opens the no-money menu. OnDisable and
 * OnDestroy apply a chest still pending.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class MenuChestUI_Item : MonoBehaviour {

    public RecordChest.Type chestType;

    public Image icon;
    public Text title;
    public TimerDisplay timer;
    public MoneyDisplayUI cost;

    public GameObject buttonOpen;
    public GameObject buttonBuy;

    public Sprite[] spriteChests;

    public ChestContentUI chestContentProto;
    /// <summary>
    /// Non-null only while content is on screen and the chest has not yet been applied.
    /// </summary>
    private RecordChest chestOpen;
    private ChestContentUI chestContent;

    public MenuUI menu;

    // Use this for initialization
    void Start () {
        icon.sprite = GetIcon(chestType);
        cost.Set(BALLANCE.GetChestCost(chestType));

        if (title != null) {
            title.text = RecordLocalization.getStringLoc("chest-" + chestType.ToString()).getString();
        }

        CheckState();
	}

    void CheckState() {
        float remain_time_sec = TimeToOpen();
        // Zero remaining seconds means ready, so exactly one of the two buttons is shown.
        buttonOpen.SetActive(remain_time_sec <= 0);
        buttonBuy.SetActive(remain_time_sec > 0);

        if (remain_time_sec > 0)
            timer.StartTimer(remain_time_sec, CheckState);
        else
            timer.text.text = RecordLocalization.getStringLoc("TXT_READY").getString();

    }

    float TimeToOpen() {

        DateTime last = ACCOUNT.GetChestOpenTime(chestType);
        DateTime date_now = DateTime.UtcNow;

        // Remaining time is the open time minus now, clamped at 0; an open time 90 s ahead gives
        // 90.
        TimeSpan diff = last - date_now;

        return Mathf.Max(0, (float)diff.TotalSeconds);
    }

    Sprite GetIcon(RecordChest.Type type) {
        // Types not listed fall back to index 0; null is returned when the array is missing or too
        // short.
        int index = 0;
        switch (type) {
            case RecordChest.Type.COOPER: index = 0; break;
            case RecordChest.Type.SILVER: index = 1; break;
            case RecordChest.Type.GOLDEN: index = 2; break;
        }
        if (spriteChests != null && index < spriteChests.Length) {
            return spriteChests[index];
        }
        return null;
    }

    public void OnOpen() {

        // Guards the Open button against being used before the cooldown ends.
        if (TimeToOpen() <= 0) {
           OpenChest();
        }
    }

    void OpenChest() {

        chestOpen = BALLANCE.GetRandomChest(chestType);
        ShowContent(chestOpen);
    }

    public void OnTap() {
        menu.SwitchOff(OpenAbout);
    }

    private void OpenAbout() {

        MenuChestAboutUI about = MenuUI.OpenMenu("MENU-CHEST-ABOUT").GetComponent<MenuChestAboutUI>();
        about.Set(chestType);
        about.Set(menu.SwitchOn, menu.SwitchOn);
    }

    public void OnBuy() {

        // Buying is offered only while the chest is still waiting.
        if (TimeToOpen() > 0 && menu != null) {

            Money store = ACCOUNT.GetMoney();
            Money cost = BALLANCE.GetChestCost(chestType);

            bool enough = Money.IsNoLesser(store, cost);
            if (enough) {
                OnBuySubmitted();
            }
            else {
                menu.SwitchOff(OpenNotEnough);
            }
        }
    }

    private void OpenNotEnough(){

        Money cost = BALLANCE.GetChestCost(chestType);
        MenuNoMoneyUI notEnough = MenuUI.OpenMenu("MENU-NOMONEY").GetComponent<MenuNoMoneyUI>();
        // OnBuySubmitted is the continuation if the player returns from the no-money menu.
        notEnough.Set(cost, OnBuySubmitted, null);
    }

    void OpenSubmittMenu() {

        MenuUI menuObj = MenuUI.OpenMenu("MENU-MESSAGE");
        if (menuObj != null) {
            MenuUIMessage message = menuObj.GetComponent<MenuUIMessage>();

            string text = RecordLocalization.getStringLoc("open_chest_for").getString();
            message.Set(null, text, BALLANCE.GetChestCost(chestType), OnBuySubmitted, menu.SwitchOn);
        }
    }

    public void OnBuySubmitted() {
        // Money is checked again here because this can be reached from other menus after the
        // balance may have changed.
        menu.SwitchOn();

        Money cost = BALLANCE.GetChestCost(chestType);
        Money account = ACCOUNT.GetMoney();

        bool enough = Money.IsNoLesser(account, cost);
        if (enough) {
            ACCOUNT.DecMoney(cost);
            ACCOUNT.Save();

            FLURRY.sendEvent("BuyChest", chestType.ToString());

            OpenChest();
        }

    }

    void ShowContent(RecordChest chest) {

        icon.gameObject.SetActive(false);
        timer.gameObject.SetActive(false);
        buttonOpen.SetActive(false);
        buttonBuy.SetActive(false);

        // All slot controls are hidden while the content clone sits at the icon's position.
        chestContent = Instantiate<ChestContentUI>(chestContentProto);

        chestContent.transform.SetParent(transform);
        chestContent.transform.localPosition = icon.transform.localPosition;
        chestContent.transform.localScale = Vector3.one;

        chestContent.Set(chest, ShowContentComplete);
    }

    void ShowContentComplete() {
        icon.gameObject.SetActive(true);
        timer.gameObject.SetActive(true);

        // The chest is applied before CheckState so the restarted cooldown is read.
        ApplyChest();
        
        CheckState();
    }

    void ApplyChest() {

        ACCOUNT.AddChest(chestOpen);
        ACCOUNT.RestartChest(chestType);
        ACCOUNT.Save();

        if (chestContent != null) {
            Destroy(chestContent.gameObject);
        }
        chestContent = null;
        chestOpen = null;
    }

    void OnDisable() {
        // Leaving the view mid-display still grants the chest and restores the slot.
        if (chestOpen != null) {
            ShowContentComplete();
        }
    }

    void OnDestroy() {
        if (chestOpen != null) {
            // On destroy the chest is applied without touching the views.
            ApplyChest();
        }
    }
}
