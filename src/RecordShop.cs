/*
 * Serializable shop entry: an id and its Money cost.
 */
using System;

[Serializable]
public class RecordShop
{
	public string id;

	public Money cost;
}
