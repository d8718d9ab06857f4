/*
 * Shows a countdown to the next scheduled collection check. It refreshes after every
 * CollectionsManager check, on enable, and when its own timer ends, and it hides the display when
 * nothing is scheduled.
 */
using UnityEngine;

public class CollectionsTimer : MonoBehaviour
{
    public TimerDisplay timerDisplay;

    private float nextTimeOut = -1;

    void Awake()
    {
        timerDisplay.gameObject.SetActive(false);
        timerDisplay.secsAlarm = CollectionsManager.ALARM_SECONDS;
        CollectionsManager.OnCheck += Check;
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event does not call a destroyed instance.
        CollectionsManager.OnCheck -= Check;
    }

    void OnEnable()
    {
        Check();
    }

    void Check()
    {
        float nextTimeOut = CollectionsManager.NextTimeOut();
        // The timer restarts only when the scheduled moment changes, not on every check.
        if (nextTimeOut != this.nextTimeOut)
        {
            this.nextTimeOut = nextTimeOut;
            timerDisplay.gameObject.SetActive(this.nextTimeOut > 0);
            if (this.nextTimeOut > 0)
            {
                // Remaining seconds are the absolute timeout minus realtimeSinceStartup.
                timerDisplay.StartTimer(this.nextTimeOut - Time.realtimeSinceStartup, Check);
            }
        }
    }
}
