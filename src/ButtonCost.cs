/*
 * Fills a purchase button with a label and one cost figure, and toggles a currency sign for each
 * kind of money in the cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCost : MonoBehaviour {
    public Text buttonText;
    public Text costText;
    public GameObject signIngame;
    public GameObject signReal;
    public GameObject signSpecial;
    public GameObject space;

    /// <summary>
    /// A null cost hides the figure and all signs. Otherwise the figure shows the first positive
    /// amount in the order special, real, ingame, and each sign shows independently. For example,
    /// special 0, real 5 and ingame 100 shows "5" with both the real and ingame signs.
    /// </summary>
    public void Set(string text, Money cost) {
        Debug.Log(text + " cost=" + (cost != null ? cost.ToString() : "null"));
        if (this.buttonText != null) {
            this.buttonText.text = text;
        }
        if (this.costText != null) {
            this.costText.gameObject.SetActive(cost != null);
            if (cost != null) {
                string c = null;
                if (cost.special > 0) {
                    c = cost.special.ToString();
                } else if (cost.real > 0) {
                    c = cost.real.ToString();
                } else if (cost.ingame > 0) {
                    c = cost.ingame.ToString();
                }
                // If all three amounts are zero, c stays null and the text is left empty.
                this.costText.text = c;
            }
        }
        if (signSpecial != null) {
            signSpecial.SetActive(cost != null && cost.special > 0);
        }
        if (signReal != null) {
            signReal.SetActive(cost != null && cost.real > 0);
        }
        if (signIngame != null) {
            signIngame.SetActive(cost != null && cost.ingame > 0);
        }
    }
}
