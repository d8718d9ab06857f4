/*
 * Arena settings filled by serialization. getAward maps a 1-based star count onto awards, so 1
 * star reads awards[0], and a missing array or a count out of range gives null.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RecordArena
{
	public string id;
	public string visual;
	public uint requireStars;
	public  RecordAward[]	awards;
	public uint[] time_per_star;

	public RecordAward getAward(int stars)
	{
		int index = stars - 1;
		if (awards == null || index < 0 || index > awards.Length-1)
			return null;
		return awards[index];
	}
	
	public string getSceneName()
	{
		return visual;
	}
}
