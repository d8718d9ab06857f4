/*
 * Serializable link between a thing id and an avatar id.
 */
using System;

[Serializable]
public class RecordThingState
{
	public string id;
	public string avatar_id;
}
