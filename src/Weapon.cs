/*
 * A serializable pair of an id and an unsigned count.
 */
using System;

[System.Serializable]
public class Weapon
{
	public string id;
	public uint count;

	public Weapon()
	{}
}
