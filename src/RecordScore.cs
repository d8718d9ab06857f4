/*
 * The count collected for one Match3Item type, printed as {type,count}.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RecordScore
{
	public Match3Item.Type type;
	public int count;

	public RecordScore()
	{ }

	new public string ToString()
	{
		return "{" + type + "," + count + "}";
	}
}
