/*
 * Lays out a row of children so that the first count of them are active, evenly spaced and
 * centered on the span between the leftmost and rightmost original positions; the rest are
 * deactivated.
 */
using UnityEngine;

public class ControlLifeAward : ObjBase {

    Vector3[] places;

    Vector3[] GetPlaces(GameObject[] objs)
    {
        Vector3[] places = new Vector3[objs.Length];
        for (int i = 0; i < objs.Length; i++)
        {
            places[i] = objs[i].transform.localPosition;
        }

        //bubble position
        for (int i = 0; i < places.Length - 1; i++)
        {
            // Swaps any pair that is out of order by x, leaving the cached positions sorted left
            // to right.
            for (int j = i + 1; j < places.Length; j++)
            {
                if (places[j].x < places[i].x)
                {
                    Vector3 temp = places[i];
                    places[i] = places[j];
                    places[j] = temp;
                }
            }
        }
        return places;
    }

    public void SetCount(int count)
    {
        GameObject[] objs = GetChilds();
        if (places == null)
            places = GetPlaces(objs);

        // The step spreads all children across the original span. For example, x from 0 to 4 with
        // five children gives dx 4 and step 1, and count 3 starts at 0 + 2 - 1 = 1, placing the
        // children at 1, 2 and 3.
        float dx = Mathf.Abs(places[places.Length - 1].x - places[0].x);
        float dxNew = dx / (objs.Length - 1);

        count = Mathf.Min(count, objs.Length);

        Vector3 off = places[0] + Vector3.right * dx / 2f + Vector3.left * dxNew * (count - 1) / 2f;

        for (int i = 0; i < objs.Length; i++)
        {
            if (i < count)
            {
                objs[i].SetActive(true);
                Vector3 posNew = off + dxNew * i * Vector3.right;
                objs[i].transform.localPosition = posNew;
            }
            else
            {
                objs[i].SetActive(false);
            }
        }
    }

}
