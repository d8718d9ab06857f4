/*
 * Static location data that asks ACCOUNT about progress and asks LOCATIONS and LEVELS for lookups.
 * A location is complete when all its actions are, and available when the previous location is
 * complete. Match3 level id ranges are expanded and cached on first use, as is the summed special
 * cost of the actions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RecordLocation
{
	public string id;
	public string scene_name;
	public StringLocalized text_title;
	public StringLocalized text_intro;
	public StringLocalized text_complete;
	public List<string> action_ids;
	public List<string[]> levels_match3;

	/// <summary>
	/// Built on the first GetMatch3Levels call and reused afterwards.
	/// </summary>
	private List<string> match3Levels;

	/// <summary>
	/// -1 marks the sum as not yet computed.
	/// </summary>
	private int actionsCostSumm = -1;

	public bool IsRestarted()
    {
		foreach (string act_id in action_ids)
		{
			if (ACCOUNT.IsActionRestarted(act_id))
				return true;
		}
		return false;
	}

	public bool IsComplete()
	{
		// An absent or empty action_ids counts as complete.
		if (null != action_ids)
		{
			foreach (string act_id in action_ids)
			{
				if (!ACCOUNT.IsActionCompleted(act_id))
					return false;
			}
		}

		return true;
	}

	public bool IsAvailable()
    {
		int index = LOCATIONS.GetLocationIndex(id);
		// The record at index - 1 is the previous location; when LOCATIONS returns none, this
		// location is available.
		RecordLocation prevLoc = LOCATIONS.GetRecordLocation(index - 1);
		if (null == prevLoc || prevLoc.IsComplete())
            return true;

		return false;
    }

	public List<string> GetMatch3Levels()
	{
		if (null == match3Levels)
		{
			match3Levels = new List<string>();

			// Each entry is a [from, to] pair of level ids, expanded inclusively by index; e.g.
			// indexes 4 and 6 add levels 4, 5 and 6.
			for (int i = 0; i < levels_match3.Count; i++)
			{
				string[] item = levels_match3[i];

				List<string> levels = new List<string>();
				int idxFrom = LEVELS.GetLevelIndex(item[0]);
				int idxTo = LEVELS.GetLevelIndex(item[1]);
				for (int j = idxFrom; j <= idxTo; j++)
				{
					RecordLevel level = LEVELS.GetLevel(j);
					if (null != level)
					{
						levels.Add(level.id);
					}
					else
					{
						Debug.LogError("!!! no level with index=" + j);
					}
				}

				match3Levels.AddRange(levels);
			}
		}

		return match3Levels;
	}

	public int GetActionsCostSumm()
    {
		if (actionsCostSumm < 0)
        {
			actionsCostSumm = 0;
			// Ids that LOCATIONS cannot resolve add nothing; e.g. costs 3 and 5 give 8, which is
			// kept for later calls.
			foreach (string actionId in action_ids)
			{
				RecordAction action = LOCATIONS.GetAction(actionId);
				if (null != action)
                {
					actionsCostSumm += action.cost_special;
                }
			}
		}
		return actionsCostSumm;
    }

	/// <summary>
	/// возвращает не решенный уровень в этой локации
	/// </summary>
	/// <returns></returns>
	public string GetCurrentMatch3Level()
    {
		List<string> ids = GetMatch3Levels();
		for (int i = 0; i < ids.Count; i++)
        {
			if (ACCOUNT.GetStars(ids[i]) < 1)
			{
				return ids[i];
			}
		}
		// If every level here has a star, the search continues in the next location, and the last
		// location replays a random level of its own.
		RecordLocation next = LOCATIONS.GetNextLocation(this.id);
		if (null != next)
		{
			return next.GetCurrentMatch3Level();
		}
		else
		{
			int r = UnityEngine.Random.Range(0, ids.Count);
			return ids[r];
		}
	}

	public RecordAction GetPrevAction(string action_id)
	{
		if (null != action_ids)
		{
			// Checks neighbour pairs; e.g. with [a, b, c], "c" returns the action for "b", while
			// the first id or an unknown id gives null.
			for (int i = 0; i < action_ids.Count - 1; i++)
			{
				if (action_ids[i + 1] == action_id)
				{
					return LOCATIONS.GetAction(action_ids[i]);
				}
			}
		}

		return null;
	}

	public override string ToString()
    {
		return "{" + "id=" + this.id + ", scene_name=" + this.scene_name + " completed=" + IsComplete() + "}";
	}
}
