/*
 * Once per second, counts homes that are ready and shows that count with an animation on a button.
 * It also requests the MENU-HOME-READY menu when the set of homes that are not started but
 * affordable changes to a non-empty set. A tap closes the current game and then opens the homes
 * scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ControlHome : TouchObject
{
    private int openHomesCount = -1;
    private ObjectText txt;
    private Animation anime;
    /// <summary>
    /// Static, so the last announced set outlives this component and the same set does not trigger
    /// the menu again.
    /// </summary>
    private static List<RecordChest.Type> lastAvailableHomes = null;
    /// <summary>
    /// -1 makes the first update check at once, because Time.time minus -1 is always more than 1.
    /// </summary>
    private float lastCheckTime = -1;
    void Awake()
    {
        txt = findWithNameDeep("txt").GetComponent<ObjectText>();
        anime = this.findWithNameDeep("home").GetComponent<Animation>();
        Root.controlHome = gameObject;
    }

    void printList(string prefix, List<RecordChest.Type> list)
    {
        if (list == null)
            Debug.Log("NULL");
        string t = prefix;
        for (int i = 0; i<list.Count;i++)
        {
            t += list[i].ToString()+" ";
        }
    }

    void Redraw()
    {
        if (openHomesCount > 0)
        {
            txt.setTextAll("" + openHomesCount);
            anime.Play();
        }
        else
        {
            txt.setTextAll(" ");
            anime.Stop();
            AnimationState state = anime[anime.clip.name];
            state.time = 0;
        }
        txt.redraw();
    }

    Money GetReqMoney(RecordChest.Type type)
    {
        DateTime waitTime = ACCOUNT.GetChestOpenTime(type);
        // DateTime.MaxValue means no wait has started; only then does a cost apply, otherwise the
        // result is null.
        if (waitTime != DateTime.MaxValue)
        {
            return null;
        }
        return BALLANCE.GetHomeCost(type);
    }

    bool IsAvailableHome(RecordChest.Type type)
    {
        Money reqMoney = GetReqMoney(type);
        if (reqMoney == null)
        {
            return false;
        }

        // Only special money is compared with the cost.
        if (ACCOUNT.GetMoney().special >= reqMoney.special)
        {
            return true;
        }
        return false;
    }

    List<RecordChest.Type> GetAvailableHomes()
    {
        List<RecordChest.Type> list = new List<RecordChest.Type>();
        if (IsAvailableHome(RecordChest.Type.KROSH))
            list.Add(RecordChest.Type.KROSH);
        if (IsAvailableHome(RecordChest.Type.NUSHA))
            list.Add(RecordChest.Type.NUSHA);
        if (IsAvailableHome(RecordChest.Type.EZHIK))
            list.Add(RecordChest.Type.EZHIK);
        return list;
    }

    bool IsSame(List<RecordChest.Type> list1, List<RecordChest.Type> list2)
    {
        if (list1 == null && list2 != null)
            return false;
        if (list1 != null && list2 == null)
            return false;
        // Compares as sets: equal counts and every element of list1 found in list2, so [KROSH,
        // NUSHA] matches [NUSHA, KROSH].
        if (list1.Count != list2.Count)
            return false;
        int count = 0;
        foreach (RecordChest.Type t in list1)
        {
            if (list2.Contains(t))
                count++;
        }
        if (count != list1.Count)
            return false;
        return true;
    }

	bool IsReadyHome (RecordChest.Type type)
	{
        System.DateTime waitTime = ACCOUNT.GetChestOpenTime(type);
        // A started home is ready once its open time has passed, for example 5 minutes ago; an
        // unstarted home is ready when special money covers its cost.
        if (waitTime != System.DateTime.MaxValue)
        {
            TimeSpan timeSpan = System.DateTime.UtcNow - waitTime;
            if (timeSpan.TotalSeconds >= 0)
            {
                return true;
            }
        }
        else
        {
            Money reqMoney = BALLANCE.GetHomeCost(type);
            if (ACCOUNT.GetMoney().special >= reqMoney.special)
            {
                return true;
            }
        }
		return false;
	}

    private int getHomesCount()
    {
        int count = 0;
        if (IsReadyHome(RecordChest.Type.KROSH))
            count++;
        if (IsReadyHome(RecordChest.Type.NUSHA))
            count++;
        if (IsReadyHome(RecordChest.Type.EZHIK))
            count++;
        return count;
    }

    override protected void onTapAction()
	{
		// The collider is turned off first so the button stops taking raycast hits while the game
		// closes.
		GetComponent<Collider>().enabled=false;
        Game.GetCurrGame().Close(OpenHomes);
    }

    void OpenHomes()
    {
        Root.OpenScene("homes");
    }

	override protected void Update_This() 
	{
        if (Time.time - lastCheckTime > 1)
        {
            lastCheckTime = Time.time;
            int currHomesCount = getHomesCount();
            if (currHomesCount != openHomesCount)
            {
                openHomesCount = currHomesCount;
                Redraw();
            }

            List<RecordChest.Type> list = GetAvailableHomes();
            // The first check compares null with a list and so counts as changed; an empty list is
            // then stored without requesting the menu.
            if (!IsSame(lastAvailableHomes, list))
            {
                lastAvailableHomes = list;
                if (list != null && list.Count > 0)
                {
                    Game.RequestMenu("MENU-HOME-READY", Vector3.forward * 20);
                }
            }
        }
    }
}
