/*
 * Drives one entry that shows either an Item or a RecordLocation. Set fills the label, the stars
 * (all three or none), the glow and the button. OnTap, when no menu is open, plays a sound, then
 * activates the item or passes the location id to the stored callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class ControlItem:MonoBehaviour
{
	public Text textIndex;
	public List<GameObject> stars;
	public GameObject glow;
	public GameObject button;
    public GameObject indicatorReplay;
    public AudioClip buttonSound;

	private int index=-1;
    private Item item;
    private RecordLocation location;
    private Action<string> onTap;
    
    public void Set(Item item)
    {
        this.item = item;
		if (textIndex != null)
            textIndex.text = item.GetCost()>0?item.GetCost().ToString():String.Empty;
        // A restarted action shows no stars even though it was completed.
        bool completed = ACCOUNT.IsActionCompleted(item.id) && !ACCOUNT.IsActionRestarted(item.id);
        SetStars(completed?3:0);
        CheckAvailableItem();
    }

    public void Set(RecordLocation location, Action<string> onTap)
    {
        this.onTap = onTap;
        this.location = location;
        textIndex.text = location.text_title.getString();
        SetStars(location.IsComplete()?3:0);
        bool isGlow = IsGlowLocation();
        if (glow != null)
            glow.SetActive(isGlow);
        if (button != null)
            button.SetActive(location.IsComplete() || isGlow);
        if (indicatorReplay != null)
            indicatorReplay.SetActive(location.IsRestarted());
    }

    public bool IsGlowLocation()
    {
        int currLocIndex = LOCATIONS.GetLocationIndex(location.id);
        RecordLocation prevLoc = LOCATIONS.GetRecordLocation(currLocIndex-1);
        // A location glows when it is unfinished and the one before it is finished or has no
        // record, which marks the next location to play.
        return !location.IsComplete() && (prevLoc == null || prevLoc.IsComplete());
    }

    public bool IsGlowItem()
    {
        if (item != null)
        {
            return item.IsReady();
        }
        return false;
    }

    private void CheckAvailableItem()
    {
        bool isGlow = IsGlowItem();
        if (glow != null)
            glow.SetActive(isGlow);
        // The button is shown only when the item is ready.
        if (button != null)
            button.SetActive(isGlow);
    }

	private void SetStars(int count)
	{
		if (stars!=null&&stars.Count>0)
		{
			for (int i=0;i<stars.Count;i++)
			{
				if (stars[i]!=null)
					stars[i].SetActive(i<count);
			}
		}
	}
	
    public void OnTap()
	{
        // Taps are ignored while any MenuUI menu is open.
        if(!MenuUI.HasOpenMenu())
        {
            SoundManagerSingle.PlaySound(buttonSound);
            if (item != null)
            {
                item.activateOnTap();
            }
            // If both an item and a location are set, both actions run.
            if (onTap != null && location != null)
            {
                onTap(location.id);
            }
        }
    }
}
