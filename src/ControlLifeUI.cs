/*
 * Shows the account's life count, plus either a TimerDisplay countdown to the next restored life
 * or the localized life_max text. CheckState runs at Start, after a life purchase from the no-life
 * menu, and from Update once nextCheckTime is reached. That time is set 0.2 seconds ahead when the
 * timer runs out or when less than a second of restore time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlLifeUI : MonoBehaviour
{
    public UnityEngine.UI.Image sign;
    public TimerDisplay timer;
    public UnityEngine.UI.Text textCount;
    public GameObject buttonPlus;

    float nextCheckTime = float.MaxValue;


    // Use this for initialization
    void Start()
    {
        CheckState();
    }

    private void CheckState()
    {
        int lifeNew = ACCOUNT.GetLife();

        if (textCount != null)
            textCount.text = lifeNew.ToString();

        double fracSec = LifeManager.GetLifeSeconds();

        // Cleared on each pass, so Update stops polling unless a branch below schedules another
        // check.
        nextCheckTime = float.MaxValue;
        
        if (lifeNew < BALLANCE.LIFE_MAX && fracSec > 0 && fracSec < int.MaxValue && fracSec < BALLANCE.LIFE_RESTORE_TIME)
        {
            if (fracSec > 1)
            {
                int timeLeft = Mathf.FloorToInt(BALLANCE.LIFE_RESTORE_TIME - (float)fracSec);
                timer.gameObject.SetActive(true);                
                timer.StartTimer(timeLeft, OnTimeOut);
                timer.hideOnZero = false;                
            }
            else
            {
                nextCheckTime = Time.realtimeSinceStartup + 0.2f;
            }
        }
        else
        {
            timer.text.text = RecordLocalization.getStringLoc("life_max").getString();
        }

        // The plus button shows only when no lives remain, which matches OnTap opening the no-life
        // menu only then.
        if (buttonPlus != null)
            buttonPlus.SetActive(ACCOUNT.GetLife() <= 0);
    }

    void OnTimeOut()
    {
        nextCheckTime = Time.realtimeSinceStartup + 0.2f;
    }

    public void OnTap()
    {
        if (ACCOUNT.GetLife() <= 0)
        {
            MenuNoLifeUI menu = MenuUI.OpenMenu("MENU-NOLIFE").GetComponent<MenuNoLifeUI>();
            menu.Set(OnBuyLife, null, null);
        }
    }

    protected void OnBuyLife()
    {
        CheckState();
    }

    void Update()
    {
        if (Time.realtimeSinceStartup >= nextCheckTime)
        {
            CheckState();
        }
    }
}
