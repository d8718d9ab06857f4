/*
 * Polls the number of open chests every update and redraws a counter and a chest animation only
 * when that count changes. A tap opens the chests menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlChest : TouchObject
{
    /// <summary>
    /// -1 forces a redraw on the first update, even when no chest is open.
    /// </summary>
    private int openChestsCount = -1;
    private GameObject menu = null;
    private ObjectText txt;
    private Animation anime;
    
	// Use this for initialization
    void Awake()
	{
        txt = findWithNameDeep("txt").GetComponent<ObjectText>();
    }

    void Redraw()
    {
        // The animation is looked up on first redraw and then reused.
        if (anime == null)
        {
            anime = this.findWithNameDeep("chest").GetComponent<Animation>();
        }
        if (openChestsCount > 0)
        {
            txt.gameObject.SetActive(true);
            txt.setTextAll("" + openChestsCount);
            txt.redraw();
            anime.Play();
        }
        else
        {
            txt.gameObject.SetActive(false);
            anime.Stop();
            // Rewinds the clip to its first frame so the chest rests in its starting pose.
            anime[anime.clip.name].time = 0;
        }
    }
	
    override protected void onTapAction()
    {
        // The menu reference is kept so taps do not open a second copy; once the menu object is
        // destroyed, Unity's null comparison lets a tap open it again.
        if(menu==null)
            menu = PUBLIC.OpenMenu("MENU-CHESTS", 20f);
	}

    private int getChestsCount()
    {
        List<RecordChest.Type> list = ChestManager.GetOpenChests();
        if (list != null)
            return list.Count;
        return 0;
    }
	
	override protected void Update_This() 
	{
        int currChestsCount = getChestsCount();
        if (currChestsCount != openChestsCount)
        {
            openChestsCount = currChestsCount;
            Redraw();
        }
    }
}
