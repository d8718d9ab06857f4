/*
 * Serializable map record: id, name, visual key and its arenas.
 */
using System;

[Serializable]
public class RecordMap
{
	public string id;
	public string name;
	public string visual;
	public RecordArena[] arenas;
}
