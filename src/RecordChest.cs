using System;
using UnityEngine;

[System.Serializable]
public class RecordChest
{
	/// <summary>
	/// Character chests start at 101 to stay apart from the tiered chest values.
	/// Its XML name differs from Match3Item.Type's, which the account file also holds.
	/// </summary>
	[System.Xml.Serialization.XmlType("ChestType")]
	public enum Type {TINY, COOPER, SILVER, GOLDEN, NUSHA=101, EZHIK, KROSH};	

	public Type 					type;
	public Money					money;
	public int						hearts;
	public Match3Item.Type	personType;

	public RecordChest()
	{}

	public static AudioClip GetAboutAudio(Type type)
	{
		// Resource names are built from the enum name, for example "chest-GOLDEN-about"; renaming
		// a member breaks the lookup.
		string resource = "chest-" + type + "-about";
		return Resources.Load("sounds/" + resource) as AudioClip;
	}

	public static StringLocalized	GetAbout(Type type)
	{
		return RecordLocalization.getStringLoc("chest-" + type + "-about");
	}
	
	public StringLocalized	GetAbout()
	{
		return GetAbout(type);
	}

	override
	public String ToString()
	{
		string mstr = money != null ? money.ToString() : "NULL"; 
		return "[type=" + type + ", person=" + personType.ToString() + ", money=" + mstr + "]";
	}
}
