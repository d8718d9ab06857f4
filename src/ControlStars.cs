/*
 * Displays the account's star count as text and as a run of star objects. While synchronyze is
 * set, it rereads ACCOUNT and redraws only when the count changes. Taps go to an optional
 * onTapAction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ControlStars : MonoBehaviour
{
    public Text textCounter;
    public List<GameObject> stars;
    public Action onTapAction;
    public bool synchronyze = true;

    int currCount = -1;
    float lastCheckTime = -1f;

    void Update()
    {
        if (synchronyze && Time.time > lastCheckTime + 3f)
        {
            int countNew = ACCOUNT.GetStars();
            if (countNew != currCount)
            {
                currCount = countNew;
                textCounter.text = currCount.ToString();
                SetStars(currCount);
            }
        }
    }

    public void SetStars(int count)
    {
        if (stars != null && stars.Count > 0)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                // Star i shows only while i < count; for example, count 2 shows the first two
                // stars.
                stars[i].SetActive(i < count);
            }
        }
    }

    public void OnTap()
    {
        Debug.Log(name + " tapped");
        if (onTapAction != null)
        {
            onTapAction();
        }
    }

}
