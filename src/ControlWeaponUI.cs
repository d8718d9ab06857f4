/*
 * Weapon bar that builds its slots by cloning a ControlWeaponUI_Cell prototype, one cell per
 * account weapon that is in stock or has a cost in BALLANCE. Later redraws reuse cells by index.
 * In battleMode, tapping a new weapon pulses its cell, freezes and dims the others and passes the
 * type to onTap. The cell's release then unfreezes all cells, stops the pulse and forwards the
 * position and type to onRelease. Start registers the bar as Root.controlWeapon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ControlWeaponUI : ControlWeapon
{
    public ControlWeaponUI_Cell cellProto;

    public bool battleMode;

    List<ControlWeaponUI_Cell> cells = new List<ControlWeaponUI_Cell>();

    /// <summary>
    /// The selection is tracked here, apart from the base class's tappedType.
    /// </summary>
    Match3Item.Type tappedItem;

    void Start()
    {
        Redraw();
        Root.controlWeapon = this;
    }

    private void Redraw()
    {
        // The prototype itself stays hidden; only its clones are shown.
        cellProto.gameObject.SetActive(false);

        List<RecordWeapon> items = ACCOUNT.GetWeapon();
        if (items != null && items.Count > 0)
        {
            if (cells == null)
                cells = new List<ControlWeaponUI_Cell>();

            for (int i = 0; i < Mathf.Max(cells.Count, items.Count); i++)
            {
                bool create = false;
                if (items[i] != null)
                {
                    if (items[i].count > 0 || BALLANCE.GetWeaponCost(items[i].type) != null)
                    {
                        create = true;
                        ControlWeaponUI_Cell cell = null;
                        if (i < cells.Count && cells[i] != null)
                        {
                            cell = cells[i];
                        }
                        else
                        {
                            cell = Instantiate<ControlWeaponUI_Cell>(cellProto);

                            //cell squeeze paddings !!                            
                            cell.transform.SetParent( cellProto.transform.parent);
                            // SetParent keeps world scale by default, so local scale is reset to
                            // one after reparenting.
                            cell.transform.localScale = Vector3.one;

                            cells.Add(cell);
                        }

                        cell.gameObject.SetActive(true);
                        cell.Set(items[i], OnWeaponTap, OnWeaponRelease, battleMode);
                    }
                }

                // Cells whose weapon is neither stocked nor purchasable are hidden rather than
                // destroyed, so a later redraw can reuse them.
                if (!create)
                {
                    if (i < cells.Count && cells[i] != null)
                        cells[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public override void SetWeapon(Match3Item.Type type, int count)
    {
        Debug.Log("SetWeapon: " + type + " count=" + count);

        foreach (ControlWeaponUI_Cell item in cells)
        {
            if (item != null && item.GetWeaponType() == type)
            {
                item.SetCount(count);
            }
        }
    }

    private void SetFreeze(bool freeze, Match3Item.Type typeExclude)
    {
        // Frozen cells are dimmed to 0.5 alpha and ignore taps. The excluded type keeps its state,
        // and passing NONE reaches every cell of a real type.
        float alpha = freeze ? 0.5f : 1f;

        foreach (ControlWeaponUI_Cell item in cells)
        {
            if (item != null && item.GetWeaponType() != typeExclude)
            {
                item.SetAlpha(alpha);
                item.Freeze(freeze);
            }
        }
    }

    private void SetPulse(bool pulse, Match3Item.Type type)
    {
        foreach (ControlWeaponUI_Cell item in cells)
        {
            if (item != null && item.GetWeaponType() == type)
            {
                item.Pulse(pulse);
            }
        }
    }

    private void OnWeaponTap(Match3Item.Type weaponType)
    {
        Debug.Log("OnWeaponTap: weaponType=" + weaponType + " tapped=" + tappedItem);

        if (battleMode)
        {
            // Tapping the weapon that is already selected does nothing; the selection clears only
            // on release.
            if (tappedItem != weaponType)
            {
                SetPulse(true, weaponType);
                SetFreeze(true, weaponType);

                if (onTap != null)
                {
                    onTap(weaponType);
                }

                tappedItem = weaponType;
            }
        }
    }

    private void OnWeaponRelease(Vector2 pos, Match3Item.Type weaponType)
    {
        SetPulse(false, tappedItem);
        SetFreeze(false, Match3Item.Type.NONE);

        if (onRelease != null)
        {
            // weaponType may be NONE when the cell judged the drag too short.
            onRelease(pos, weaponType);
        }

        tappedItem = Match3Item.Type.NONE;
    }

    public ControlWeaponUI_Cell GetCell(Match3Item.Type weaponType)
    {
        if (cells != null)
        {
            foreach (ControlWeaponUI_Cell cell in cells)
            {
                if (cell != null && cell.GetWeaponType() == weaponType ) 
                    return cell;
            }
        }
        return null;
    }

}
