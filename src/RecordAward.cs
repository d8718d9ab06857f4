/*
 * A reward bundle of money, a character, score and lives; ToString prints money as "null" when it
 * is missing and leaves out life.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RecordAward
{
	public Money		money;
	public Match3Item.Type person;
	public int			score;
	public int			life;

	public RecordAward()
	{ }

	override
	public String ToString()
	{
		string mstr = money != null ? money.ToString() : "null";
		return "[ money=" + mstr + ", person=" + person.ToString() + ", score="+score+" ]";
	}
}
