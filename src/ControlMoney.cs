/*
 * Displays one of the account's three currency amounts, chosen by type, through ControlText's
 * change polling. It shows --- when there is no Money record. In-game and special instances
 * register their GameObject on Root in init, and tapping the in-game display opens the bank menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlMoney : ControlText {

    public enum Type
    {
        INGAME = 0,
        REAL = 1,
        SPECIAL = 2,
    }

    public Type type;

    public GameObject sign;

    protected override void init()
    {
        if (type == Type.INGAME)
            Root.controlIngame = gameObject;

        if (type == Type.SPECIAL)
            Root.controlSpecial = gameObject;
    }

    protected override string getStringValue()
    {
        Money money = ACCOUNT.GetMoney();

        if (money == null)
            return "---";

        switch (type)
        {
            case Type.REAL:
                return money.real.ToString();
            case Type.SPECIAL:
                return money.special.ToString();
            default:
                return money.ingame.ToString();
        }
    }

    public void OnTap()
    {
        Debug.Log(name + " tapped");
        if (type == Type.INGAME)
        {
            MenuUI.OpenMenu("MENU-BANK");
        }
    }
}
