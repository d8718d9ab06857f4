/*
 * Shows a non-negative integer as a row of digit sprites, one game object per digit, whose picture
 * name is the prefix followed by the digit. setValue splits the number into digits starting from
 * the units digit, reusing or creating the sprite held in each digit position's slot. Each lower
 * digit is placed to the right of the next higher one and parented to it, and the most significant
 * digit is attached to this object and shifted left by half of getOffset. setPrefixName clears the
 * row and redraws the current value with the new pictures.
 */
using UnityEngine;

public class SpriteNumber2D : ObjBase
{
    /// <summary>
    /// Slot i holds the sprite for the digit worth 10^i, so slot 0 is the units digit.
    /// </summary>
    GameObject[] sprs = new GameObject[50];
    string prefix = "num-";

    /// <summary>
    /// A value of -1 means nothing has been shown yet; setPrefixName redraws only when this is 0 or
    /// more.
    /// </summary>
    private int currValue = -1;

	void Awake () {
	}


    /// <summary>
    /// Returns null when n is past the array. Otherwise it reuses the slot's object by changing its
    /// picture to prefix + v + ".png", or creates a new one from the "interface" resources.
    /// </summary>
    GameObject updateDigit(int n, int v)
    {
        GameObject spr = null;
        if (n < sprs.Length)
        {
            if (sprs[n] != null)
            {
                spr = sprs[n];

                SpriteTextureMap2D sprMap = spr.GetComponent<SpriteTextureMap2D>();
                sprMap.setPictureName(prefix + v.ToString() + ".png");
            }
            else
            {
                sprs[n] = ResourceManager.createSprite("interface", prefix + v.ToString());
                spr = sprs[n];
            }
        }
        return spr;
    }

    void clearDigit(int n)
    {
        // Slot 0 is skipped here; every value redraws the units digit through updateDigit(0, ...).
        if (n < sprs.Length && n > 0)
        {
            GameObject spr = sprs[n];
            if (spr != null)
            {
                Delete(spr);
            }
            sprs[n] = null;
        }
    }

    public void setValue(int n)
    {
        if (n == 0)
        {
            Clear();
        }

        currValue = n;

        GameObject p = null;

        Vector3 vDir = new Vector3(1, 0, 0);


        if (n > 0)
        {
            // For n = 345, log10 is 2.54 and its ceiling is 3, so slots 3 and up are cleared. For
            // an exact power of ten such as 100 this gives 2, and slot 2 is then refilled by the
            // digit loop below.
            int maxSymbols = (int)Mathf.Ceil(Mathf.Log10(n));

            for (int i = maxSymbols; i < sprs.Length; i++)
            {
                clearDigit(i);
            }
        }

        if (n == 0)
        {
            p = updateDigit(0, 0);
        }
        else
        {
            for (int i = 0; n >= Mathf.Pow(10, i); i++)
            {
                float nPow = Mathf.Pow(10, (i + 1));
                // Extracts digit i. For n = 345 and i = 1, nPow is 100, 345 - 3*100 = 45, and
                // 45/10 floored gives 4.
                float nv = Mathf.Floor((n - Mathf.Floor(n / nPow) * nPow) / Mathf.Pow(10, i));

                GameObject spr = updateDigit(i, (int)nv);
                if (p != null)
                {
                    // The lower digit p is placed one width of the higher digit's sprite to its
                    // right and becomes its child, so the whole row moves with the most
                    // significant digit.
                    p.transform.position = spr.transform.position + vDir * PUBLIC.getSpriteSize(spr).x;
                    p.transform.parent = spr.transform;
                }
                p = spr;
            }
        }
        // After the loop, p is the most significant digit, or the single 0, and it anchors the
        // whole row to this object.
        p.transform.position = this.transform.position;
        p.transform.parent = this.transform;
        p.transform.localPosition = new Vector3(-getOffset().x / 2, 0, 0);
    }

    public void setPrefixName(string prefix)
    {
        this.prefix = prefix;

        if (currValue >= 0)
        {

            Clear();
            setValue(currValue);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < sprs.Length; i++)
        {
            if (sprs[i] != null)
            {
                Delete(sprs[i]);
            }
        }
    }

    public Vector2 getOffset()
    {
        Vector2 size = Vector2.zero;
        // Starts at slot 1, so the units digit's width is left out, unlike in getSize.
        for (int i = 1; i < sprs.Length; i++)
        {
            if (sprs[i] != null)
            {
                GameObject spr = sprs[i];
                SpriteTextureMap2D sprObj = spr.GetComponent<SpriteTextureMap2D>();

                size.x += sprObj.getSize().x;
                size.y = Mathf.Max(size.y, sprObj.getSize().y);
            }
        }

        return size;
    }

    public Vector2 getSize()
    {
        Vector2 size = Vector2.zero;
        // Sums the widths of all filled slots and takes the tallest height.
        for (int i = 0; i < sprs.Length; i++)
        {
            if (sprs[i] != null)
            {
                GameObject spr = sprs[i];
                SpriteTextureMap2D sprObj = spr.GetComponent<SpriteTextureMap2D>();

                size.x += sprObj.getSize().x;
                size.y = Mathf.Max(size.y, sprObj.getSize().y);
            }
        }

        return size;
    }
}
