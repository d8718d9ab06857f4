/*
 * Stored result for one scene, with its stars, consecutive fail count and first win time; ToString
 * shows only the scene and the stars.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RecordResult
{
	public string scene_id;
	public int	stars;
	public int fails_inrow;		// фэйлов подряд
	public long first_win_time;	// датать первой победы уровня
	
	public RecordResult()
	{}
	
	new public string ToString()
	{
		return "RecordResult[ scene_id=" + scene_id + ", stars=" + stars + "]";
	}
}
