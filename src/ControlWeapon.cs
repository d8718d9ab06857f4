/*
 * Manages a bar of weapon slots, one ControlWeapon_Item per child, centered on the middle of the
 * children's original positions. When onRelease is set, tapping a stocked weapon selects it: it
 * pulses, the others are disabled, textHelp appears and onTap gets the type. Tapping it again
 * clears the selection. A release reported by an item is held for 0.1 seconds and then applied in
 * Update only if it matches the selected type. Init supplies the callbacks, and Start builds the
 * items and registers the bar on Root.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ControlWeapon : ObjBase
{
    public GameObject textHelp;
    

    private ControlWeapon_Item[] items;
    protected Action<Match3Item.Type> onTap;
    protected Action<Vector2, Match3Item.Type> onRelease;

    /// <summary>
    /// The currently selected weapon, or NONE; compared with releasedType before a release is
    /// applied.
    /// </summary>
    Match3Item.Type tappedType;
    Match3Item.Type releasedType;

    Vector2 releasedPos = Vector2.zero;
    /// <summary>
    /// -1 means no release is pending; otherwise this is the Time.time of the last item release.
    /// </summary>
    float releasedTime = -1f;

    GameObject[] childs;

    Vector3 posCenter = Vector3.zero;
    /// <summary>
    /// The smallest offset between any two children, used as the step between shown slots.
    /// </summary>
    Vector3 dist_min = Vector3.zero;

    void Start()
    {
        initItems();
        Root.controlWeapon = this;
    }

    public void Init(Action<Match3Item.Type> onTap, Action<Vector2, Match3Item.Type> onRelease)
    {
        this.onTap = onTap;
        this.onRelease = onRelease;
    }

    void initItems()
    {
        List<RecordWeapon> stuff = ACCOUNT.GetWeapon();

        childs = GetChilds();
        items = new ControlWeapon_Item[childs.Length];
        List<Match3Item.Type> types = Match3Item.GetWeaponTypes();
        for (int i = 0; i < childs.Length; i++)
        {
            RecordWeapon record = null;
            // Children beyond the weapon type list get a null record.
            if (i < types.Count)
            {
                int count = ACCOUNT.GetWeapon(types[i]);
                record = new RecordWeapon { type = types[i], count = count };
            }

            items[i] = childs[i].AddComponent<ControlWeapon_Item>();
            items[i].Init(this, record, onWeaponTap, onWeaponRelease);
        }

        //CALC POSITIONS
        Vector3 posMin = childs[0].transform.localPosition;
        Vector3 posMax = childs[childs.Length - 1].transform.localPosition;
        // Reading childs[1] requires at least two children.
        dist_min = childs[1].transform.localPosition - childs[0].transform.localPosition;

        // Finds the shortest offset among all child pairs and the pair farthest apart, whose
        // midpoint becomes posCenter.
        for (int i = 0; i < childs.Length - 1; i++)
        {
            for (int j = i + 1; j < childs.Length; j++)
            {
                float distMax = (posMax - posMin).magnitude;

                Vector3 thisDist = childs[j].transform.localPosition - childs[i].transform.localPosition;
                if (thisDist.magnitude < dist_min.magnitude)
                    dist_min = thisDist;

                if (thisDist.magnitude > distMax)
                {
                    posMin = childs[i].transform.localPosition;
                    posMax = childs[j].transform.localPosition;
                }
            }

        }

        posCenter = (posMax + posMin) / 2f;
        Resort();
    }

    public void Resort()
    {
        if (childs != null)
        {
            List<GameObject> shows = null;
            for (int i = 0; i < childs.Length; i++)
            {
                ControlWeapon_Item item = childs[i].GetComponent<ControlWeapon_Item>();
                if (item != null && item.GetCount() >= 0)
                {
                    if (shows == null)
                        shows = new List<GameObject>();

                    shows.Add(childs[i]);
                }
            }
            if (shows != null)
            {
                int showCount = shows.Count;
                // Slots with a count of zero or more are centered on posCenter in child order.
                // With three shown, min is posCenter - dist_min, so they land at posCenter -
                // dist_min, posCenter and posCenter + dist_min. Other slots keep their position.
                Vector3 min = posCenter - (showCount / 2f - 0.5f) * dist_min;
                for (int i = 0; i < shows.Count; i++)
                {
                    Vector3 newPos = min + dist_min * i;
                    shows[i].transform.localPosition = newPos;
                }
                Debug.Log("Resort Cells count=" + showCount);
            }
        }
    }
    
    void outMenuAbout(Match3Item.Type type)
    {
        // The parameterless onWeaponTap is the menu's callback. Because tappedType is set to this
        // type right after, the callback takes the same-type branch and clears the selection.
        Menu.CreateMenuWeaponAbout(type, onWeaponTap);
    }

    void onWeaponTap()
    {
        onWeaponTap(tappedType);
    }
    
    void onWeaponTap(Match3Item.Type type)
    {
        // A new type is selected only when the account holds some of it; with none in stock,
        // nothing changes.
        if (tappedType != type)
        {
            if (onRelease != null)
            {
                int count = ACCOUNT.GetWeapon(type);
                if (count > 0)
                {
                    foreach (ControlWeapon_Item item in items)
                    {
                        if (item.GetMatch3Type() == type)
                        {
                            item.Enable();
                            item.SetState(ObjectMatch3Item.State.PULSE);
                        }
                        else
                        {
                            item.Disable();
                            item.SetState(ObjectMatch3Item.State.IDLE);
                        }
                    }

                    if (textHelp != null)
                        textHelp.SetActive(true);

                    if (onTap != null)
                        onTap(type);

                    tappedType = type;
                }
            }
            else
            {
                // Without an onRelease callback, a tap opens the weapon's about menu instead.
                outMenuAbout(type);
                tappedType = type;
            }
        }
        else
        {
            foreach (ControlWeapon_Item item in items)
            {
                item.Enable();
                item.SetState(ObjectMatch3Item.State.IDLE);
            }

            if (textHelp != null)
                textHelp.SetActive(false);
            
            if (onTap != null)
                onTap(Match3Item.Type.NONE);

            tappedType = Match3Item.Type.NONE;
        }

        // Every tap drops a pending release, so a release is applied only if no tap follows it
        // within 0.1 seconds.
        releasedType = Match3Item.Type.NONE;
        releasedTime = -1f;
    }

    void onWeaponRelease(Vector2 pos, Match3Item.Type type)
    {
        releasedType = type;
        releasedPos = pos;
        releasedTime = Time.time;
    }

    void ReleaseWeapon(Vector2 pos, Match3Item.Type type)
    {
        releasedTime = -1f;

        foreach (ControlWeapon_Item item in items)
        {
            item.Enable();
            item.SetState(ObjectMatch3Item.State.IDLE);
        }
        // onRelease fires only while the account still has this weapon; the items and the
        // selection are reset either way.
        int count = ACCOUNT.GetWeapon(type);
        if (count > 0)
        {
            if (onRelease != null)
            {
                onRelease(pos, type);
            }
        }
        tappedType = releasedType = Match3Item.Type.NONE;

        if( textHelp != null)
          textHelp.SetActive(false);
    }

    public void AddWeapon(Match3Item.Type type, int dcount)
    {
        foreach (ControlWeapon_Item item in items)
        {
            if (item != null && item.GetMatch3Type() == type)
            {
                item.AddCount(dcount);
            }
        }
    }

    public virtual void SetWeapon(Match3Item.Type type, int count)
    {
        foreach (ControlWeapon_Item item in items)
        {
            if (item != null && item.GetMatch3Type() == type)
            {
                item.SetCount(count);
            }
        }
    }

    /// <summary>
    /// Returns the first item of that type, or null.
    /// </summary>
    public ControlWeapon_Item GetItem(Match3Item.Type type)
    {
        foreach (ControlWeapon_Item item in items)
        {
            if (item != null && item.GetMatch3Type() == type)
            {
                return item;
            }
        }

        return null;
    }
    
    void Update()
    {
        if (releasedTime >= 0 && Time.time - releasedTime > 0.1f)
        {
            if (releasedType != Match3Item.Type.NONE && tappedType == releasedType)
            {
                ReleaseWeapon(releasedPos, releasedType);
            }
        }
    }

}
