/*
 * Describes one story action and decides whether the player can take it and what it costs in
 * special currency. IsAvailable checks completion, prerequisite actions and owned tools through
 * ACCOUNT, and IsReady adds a money check using GetCost. GetCost splits the match-3 level count of
 * the action's location across its actions in proportion to each action's cost_special. It caches
 * the result, and the last action takes the remainder.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RecordAction
{
	public string id;					// "craft-potion-1000health"

	public int cost_special;	// цена в специальной валюте
	public StringLocalized txt_title;
    public StringLocalized txt_notavailable; // заглушка для экшена
    public StringLocalized txt_intro;
	public StringLocalized txt_finish;
	public StringLocalized txt_fail;
	public StringLocalized txt_complete;			// текст после совершения действия
	public List<string> required_ids;
	public List<ToolType> required_tools;
	public List<ToolType> spend_tools;
	public List<ToolType> award_tools;

	public RecordAction()
	{ }

	public bool IsAvailable(bool checkRestarted = true)
	{
		if (ACCOUNT.IsActionCompleted(id) && !ACCOUNT.IsActionRestarted(id))
			return false;
		if (required_ids!=null)
		{
			foreach (string rid in required_ids)
			{
				if(!ACCOUNT.IsActionCompleted(rid))
					return false;
				if (checkRestarted && ACCOUNT.IsActionRestarted(rid))
					return false;
			}
		}
		// A restarted action skips the tool checks below, but only after its prerequisites have
		// passed.
		if (ACCOUNT.IsActionRestarted(id))
			return true;
		if (required_tools != null && !ACCOUNT.HasTools(required_tools))
			return false;
		if (spend_tools != null && !ACCOUNT.HasTools(spend_tools))
			return false;
		return true;
	}

	public bool IsReady()
	{
		if (IsAvailable() && ACCOUNT.GetMoney().special >= GetCost())
			return true;
		return false;
	}

	int CalcCost(int cost_special, int cost_summ, int levels_count)
	{
		// With cost_special 3, cost_summ 10 and 20 levels, this gives round(6.0) = 6; GetCost only
		// calls it when cost_summ is above 0.
		return Mathf.RoundToInt((float)cost_special*(float)levels_count / cost_summ);
	}

	int CalcCostLast()
	{
		// Reads the action's own location, whichever location is current.
		RecordLocation loc = LOCATIONS.GetLocationByActionId(id);
		int cost_summ = loc.GetActionsCostSumm();
		int levels_count = loc.GetMatch3Levels().Count;
		int cost = 0;
		for (int i = 0; i < loc.action_ids.Count-1; i++)
		{
			RecordAction a = LOCATIONS.GetAction(loc.action_ids[i]);
			cost += CalcCost(a.cost_special, cost_summ, levels_count);
		}
		// The last action takes what the others leave: with 20 levels and earlier shares of 6 and
		// 9 it costs 5, and the result is clamped at 0.
		return Mathf.Max(0,levels_count-cost);
	}

	int action_cost = -1;
	public int GetCost()
	{
		if (ACCOUNT.IsActionCompleted(id))
			return 0;

		// The value is computed once, including a result of 0, and stays cached even if the
		// restart state changes later.
		if (action_cost < 0)
		{
			action_cost = 0;
			RecordAction a = LOCATIONS.GetAction(id);
			if (a != null && !ACCOUNT.IsActionRestarted(id))
			{
				RecordLocation loc = LOCATIONS.GetLocationByActionId(id);
				int cost_summ = loc.GetActionsCostSumm();
				if (cost_summ > 0 && loc.action_ids != null && loc.action_ids.Count > 0)
				{
					int levels_count = loc.GetMatch3Levels().Count;
					string last = loc.action_ids[loc.action_ids.Count - 1];
					if (a.id == last)
					{
						action_cost = CalcCostLast();
					}
					else
					{
						action_cost = CalcCost(a.cost_special, cost_summ, levels_count);
					}
				}
			}
		}
		return action_cost;
	}
}
