/*
 * Serialized settings for one match-3 level: texts, audio, star thresholds by time and score,
 * goal, character and items. IsAvailable opens a level once it has stars, when it is the first
 * level, or when the level before it by index has stars.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RecordLevel
{
	public string	id;				// e(1-3)_l(1-10)
	public string	visual;			// первый визуал
	public string   pic;			// картинка для показа на записи
	public StringLocalized	txt_title;
	public StringLocalized	txt_notavailable;
	public StringLocalized	txt_intro;
	public StringLocalized	txt_finish;
	public StringLocalized	txt_fail;
	public StringLocalized	txt_complete;
	public string	audio_intro;
	public string	audio_finish;
	public string	audio_fail;
	public string   video;
	public float	timeGold;
	public float	timeSilver;
	public float	timeCooper;
	public int		combs_count;
	public int		steps;
	public int		scoreGold;
	public int		scoreSilver;
	public int		scoreCooper;
	public Match3Score goalScore;
	public Match3Item.Type	person;
	public int		life_award; // награда за прохождение
	public List<Match3Item.Type>	items; // items for this level

	public RecordLevel()
	{}

	public bool IsAvailable()
	{
		if (ACCOUNT.GetStars(id) > 0)
			return true;
		int i = LEVELS.GetLevelIndex(id);
		// Here GetStars is given the previous level's index, while the check above passes an id.
		if (i == 0 || ACCOUNT.GetStars(i-1) > 0)
			return true;
		return false;
	}

	new public string ToString()
	{
		return "[id=" + id + ", visual=" + visual + "]";
	}
}
