/*
 * Exposes one scene-wide instance holding the price and life sign sprites, plus static helpers
 * that find sprites for match-3 item types and level cells. GetItemIcon first loads an icon from
 * Resources under "items-icons", named by the item's skin. If that yields nothing and a game is
 * running, it scans the current GameMatch3 prototypes: craftProtos for CRAFT, ItemsProtos for any
 * other type. It then takes the first sprite found on a prototype of that type.
 */
using System;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake, so it is valid only after the carrying object has woken, and a later
    /// instance replaces it.
    /// </summary>
    public static SpriteManager Instance;

    public Sprite signReal;   // спрайт знака нативной цены
    public Sprite signIngame; // спрайт знака игровой цены
    public Sprite signSpecial;
    public Sprite signLife;   // спрайт СЕРДЕЧКА

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// Prefers a sprite on the object's own SpriteRenderer. Otherwise it returns the sprite of the
    /// first renderer found by GetComponentsInChildren, which can include the object itself, whose
    /// name lacks "shadow", even if that sprite is null.
    /// </summary>
    private static Sprite SearchSprite(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();
        if (spr != null && spr.sprite != null)
            return spr.sprite;

        SpriteRenderer[] sprites = obj.GetComponentsInChildren<SpriteRenderer>();
        if (sprites != null)
        {
            foreach (SpriteRenderer s in sprites)
            {
                if (!s.name.Contains("shadow"))
                {
                    return s.sprite;
                }
            }
        }

        return null;
    }


    public static Sprite GetItemIcon(Match3Item.Type type)
    {
        Sprite spr = null;
        string skinName = ObjectMatch3Item.GetSkin(type);
        if (skinName != null)
        {
            spr = Resources.Load<Sprite>("items-icons/" + skinName);
        }

        // When this branch runs, its result is returned even if it is null; spr is already null
        // here.
        if (spr == null && Game.GetCurrGame() != null)
        {
            GameMatch3 gm = Game.GetCurrGame().GetComponent<GameMatch3>();


            if (type == Match3Item.Type.CRAFT)
            {
                return SearchIn(type, gm.craftProtos);
            }
            else
            {
                return SearchIn(type, gm.ItemsProtos);
            }
        }

        return spr;
    }

    private static Sprite SearchIn(Match3Item.Type type, GameObject[] objs)
    {
        // A null or empty prototype array gives no icon.
        if (objs == null || objs.Length < 1)
            return null;

        foreach (GameObject o in objs)
        {
            ObjectMatch3Item item = o.GetComponent<ObjectMatch3Item>();
            if (item != null && item.type == type)
            {
                Sprite s = SearchSprite(item.gameObject);
                if (s != null)
                {
                    return s;
                }
            }
        }

        return null;
    }

    public static Sprite GetLevelIcon(string picName)
    {
        // Loads from the "index-cells" folder in Resources; a null name gives null.
        if (picName != null)
            return Resources.Load<Sprite>("index-cells/" + picName);
        return null;
    }
}
