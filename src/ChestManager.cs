/*
 * Reports which of the three chest types are open by comparing each chest's stored open time with
 * the current UTC time. GetChestSeconds clamps the wait to zero, so a chest whose time has passed
 * counts as open.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestManager:MonoBehaviour
{
	public static List<RecordChest.Type> GetOpenChests()
	{
        List<RecordChest.Type> r = new List<RecordChest.Type>();
        if (GetChestSeconds(RecordChest.Type.COOPER) == 0)
            r.Add(RecordChest.Type.COOPER);
        if (GetChestSeconds(RecordChest.Type.SILVER) == 0)
            r.Add(RecordChest.Type.SILVER);
        if (GetChestSeconds(RecordChest.Type.GOLDEN) == 0)
            r.Add(RecordChest.Type.GOLDEN);
        if (r.Count > 0)
            return r;
        // Returns null, not an empty list, when no chest is open, so callers must check for null
        // as GetOpenChestsCount does.
        return null;
	}

    public static int GetOpenChestsCount()
    {
        List<RecordChest.Type> list = GetOpenChests();
        if (list == null)
            return 0;
        return list.Count;
    }

	public static System.TimeSpan GetChestTimeSpan(RecordChest.Type type)
	{
        System.DateTime openTime = ACCOUNT.GetChestOpenTime(type);
        System.DateTime currTime = System.DateTime.UtcNow;
		return openTime-currTime;
	}

	public static double GetChestSeconds(RecordChest.Type type)
	{
		System.TimeSpan timeSpan = GetChestTimeSpan(type);
		double r = timeSpan.TotalSeconds;
        // A time 90 s ahead gives 90; a time 10 s past gives 0.
        return r > 0 ? r : 0;
	}
}
