/*
 * Serializable quest record: picture, title, level index range, required previous stars and time.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordQuest 
{
	public string id;
	public string pic;

	public StringLocalized txt_title;

	public int level_idx_from;
	public int level_idx_to;

	public int required_prev_stars;
	public float required_time;
}
