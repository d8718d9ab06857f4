/*
 * Draws a row of heart sprites for the account's lives, a mm:ss countdown to the next restored
 * life and a buy-lives button. Update calls Redraw every frame, and Redraw runs init on first use
 * to split the children, sorted by PUBLIC.SortByIndex, into hearts and one timer text. The cached
 * life and seconds values limit redraws to real changes. The buy button shows only while the
 * account has no lives, and paying with enough in-game money adds BALLANCE.LIFE_MAX lives.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlLife : ObjBase {

    public Sprite heartOn;
    public Sprite heartOff;
    public GameObject buttonBuyLife;

    List<SpriteRenderer> sprites;
    ObjectText txt;

    /// <summary>
    /// The -1 start values force the first Redraw to paint the hearts and the timer.
    /// </summary>
    int life = -1;    
    int seconds = -1;
    /// <summary>
    /// Starts true, so the first check made while lives are above zero hides the button.
    /// </summary>
    bool buttonBuyVisible = true;


    void init()
    {
        GameObject[] objsAll = GetChilds();
        objsAll = PUBLIC.SortByIndex(objsAll);

        sprites = new List<SpriteRenderer>();
        for (int i = 0; i < objsAll.Length; i++)
        {
            ObjectText txt = objsAll[i].GetComponent<ObjectText>();
            // A child with an ObjectText becomes the hidden timer text; the SpriteRenderer of
            // every other child becomes a heart, in sorted order.
            if (txt != null)
            {
                this.txt = txt;
                this.txt.gameObject.SetActive(false);
                continue;
            }
            sprites.Add(objsAll[i].GetComponent<SpriteRenderer>());
        }

        //BUTTON
        if (buttonBuyLife != null)
        {
            Menu.attachTapAction(buttonBuyLife, OnBuy );
            int cost = BALLANCE.LIFE_COST;
            ObjectText txtCost = ObjBase.findWithNameDeep(buttonBuyLife, "txt-cost").GetComponent<ObjectText>();
            txtCost.setTextAll(cost.ToString());
            txtCost.redraw();
        }
        CheckButtonRestore();
    }

    void CheckButtonRestore()
    {
        if (buttonBuyLife != null)
        {
            if (ACCOUNT.GetLife() > 0)
            {
                if (buttonBuyVisible)
                {
                    buttonBuyVisible = false;
                    if (buttonBuyLife != null)
                        buttonBuyLife.SetActive(false);
                }
            }
            else
            {
                if (!buttonBuyVisible)
                {
                    buttonBuyVisible = true;
                    if (buttonBuyLife != null)
                        buttonBuyLife.SetActive(true);
                }
            }
        }
    }


    public void Redraw()
    {
        if (sprites == null)
            init();

        int lifeNew = ACCOUNT.GetLife();
        if (life != lifeNew)
        {
            life = lifeNew;

            for (int i = 0; i < sprites.Count; i++)
            {
                // Heart i is on while i < life; for example, life 2 with three hearts gives on,
                // on, off.
                Sprite sprNew = (i <= life - 1) ? heartOn : heartOff;
                sprites[i].sprite = sprNew; 
            }
        }

        //TIMER
        double fracSec = LifeManager.GetLifeSeconds();
        if (fracSec < int.MaxValue)
        {
            int intSec = Mathf.RoundToInt((float)fracSec);
            if (intSec != seconds)
            {
                seconds = intSec;

                if (seconds > Time.deltaTime)
                {
                    // Remaining time is clamped at zero; for example, 125 seconds left gives min 2
                    // and sec 5, shown as 02:05.
                    int timeLeft = Mathf.Max(0, BALLANCE.LIFE_RESTORE_TIME - seconds);

                    txt.gameObject.SetActive(true);
                    int min = Mathf.FloorToInt(timeLeft / 60f);
                    int sec = timeLeft - min * 60;

                    string minStr = min < 10 ? "0" + min.ToString() : min.ToString();
                    string secStr = sec < 10 ? "0" + sec.ToString() : sec.ToString();

                    txt.setTextAll(minStr + ":" + secStr);
                    txt.redraw();
                }
                else
                {
                    txt.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnBuy()
    {
        // This is the shortfall in in-game money, and zero or less means the player can pay. For
        // example, cost 100 with 70 on hand gives 30, which is passed to the no-money menu.
        int costNew = BALLANCE.LIFE_COST - ACCOUNT.GetMoney().ingame;
        if (costNew <= 0)
        {            
            onYes();
        }
        else
        {
            Money dm = new Money();
            dm.ingame = costNew;
            Menu.OpenNoMoney(dm);
        }
    }

    void onYes()
    {
        ACCOUNT.AddLife(BALLANCE.LIFE_MAX);

        Money dm = new Money();
        dm.ingame = BALLANCE.LIFE_COST;
        ACCOUNT.DecMoney(dm);

        ACCOUNT.Save();
    }

    private void Update()
    {
        Redraw();
        CheckButtonRestore();
    }

}
