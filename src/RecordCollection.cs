using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RecordCollection
{
	public string	id;					// grass, soil, 
	public string title_key;
	public List<ToolType>	required_tools; // SOIL
	// объекты для сбора, если собранно больше то все равно считает что нужный объект собран
	public Dictionary<Match3Item.Type, int> required_items; // GRASS, DEAD_TREE
	// уровень прохождения игры для доступности коллекции
	public int required_level;
    public string required_level_id;
    // требуемая локация
    public string required_location_id;
	// за какое время надо собрать
	public float duration;
	public List<ToolType> reward_tools;
	// предметы получаемые от выполнения коллекции (кумуляция)
	public Dictionary<Match3Item.Type, int> reward_items;

	public RecordCollection()
	{ }

	public int GetRewardCount(Match3Item.Type type)
	{
		// Returns -1 when the type gives no reward; throws if reward_items is null.
		if (reward_items.ContainsKey(type))
			return reward_items[type];
		return -1;
	}
	

	public int RequiredLevel
	{
		get
        {
            // A level id takes priority over the plain number; adding 1 turns the zero-based index
            // into a count.
            if (required_level_id!=null)
            {
                return LOCATIONS.GetLevelNumber(required_level_id)+1;
            }
            return required_level;
        }
	}
    
	// можно запускать собирать данную коллекцию, это не значит что она будет выполнена.
	public bool IsAvailable()
	{
		// Requires at least RequiredLevel completed levels; 0 or less means no level requirement.
		if (RequiredLevel>0 && LEVELS.GetCompleteLevelsCount() < RequiredLevel)
			return false;
		if (required_location_id != null)
		{
			int current = LOCATIONS.GetLocationIndex(required_location_id);
            // Checks the location before the required one: all of its actions must be completed.
            RecordLocation loc = LOCATIONS.GetRecordLocation(current - 1);
			if (loc != null)
			{
				foreach (string action_id in loc.action_ids)
				{
					if (!ACCOUNT.IsActionCompleted(action_id))
						return false;
				}
			}
		}
		return true;
	}

	// Проверка на проходимость собирания коллекции
	public bool IsLost()
	{
		// Zero or negative duration means the collection never expires, and a missing state never
		// counts as lost.
		if (duration > 0)
		{
			RecordCollectionState state = ACCOUNT.GetCollectionState(id);
	
			if (state != null)
			{
				DateTime start = DateTime.FromFileTimeUtc(state.start_date);
				// Elapsed real time in seconds since the start, compared against duration in
				// seconds.
				double sec = (DateTime.UtcNow - start).TotalSeconds;
				if (sec > duration)
					return true;
			}
		}
		return false;
	}
	
	// проверяем что коллекция собрана (не забираем награду).
	public bool IsComplete()
	{
		if (!IsAvailable())
			return false;
		
		// собираем очки
		if (required_items != null)
		{
			Match3Score score = ACCOUNT.GetGlobalScore();
			foreach(Match3Item.Type type in required_items.Keys)
			{
				// Collecting more than required still counts as done.
				if (score.GetScore(type) < required_items[type])
					return false;
			}
		}
		
		if (required_tools!=null)
		{
			if (ACCOUNT.GetTools() == null)
				return false;
			foreach(ToolType t in required_tools)
			{
				if(!ACCOUNT.GetTools().Contains(t))
					return false;
			}			
		}
		return true;
	}

	new public string ToString()
	{
		// Calls IsComplete, which reads account data, so logging this has the same dependencies.
		return "{id=" + id + ", duration="+duration+ ", complete="+IsComplete()+"}";
	}

}
